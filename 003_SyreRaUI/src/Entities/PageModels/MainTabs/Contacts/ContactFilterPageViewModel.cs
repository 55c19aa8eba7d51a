using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Contacts;

/// <summary>
/// Lists the contact types the contacts list loaded (with "All Contact Types" as -9999) and checks
/// the current filter; the chosen type becomes the contact helper's filter, which the contacts list
/// applies on its next load.
/// </summary>
public class ContactFilterPageViewModel : NavigatingViewModel, IContactFilterPageViewModel
{
    private readonly ICurrentContactHelper _contactHelper;
    private ObservableRangeCollection<SelectableItemDisplayModel> _contactTypes = [];

    public ContactFilterPageViewModel(ICurrentContactHelper contactHelper, IAnalyticsService analyticsService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, null, userDataHelper, navigationHelper)
    {
        _contactHelper = contactHelper;

        Load = BaseCommand.FromAction(_ => LoadContactTypes(), null);
        ContactTypeSelected = BaseCommand.FromTask<object>(async type => await SelectContactTypeAsync((SelectableItemDisplayModel)type));
    }

    public ObservableRangeCollection<SelectableItemDisplayModel> ContactTypes
    {
        get => _contactTypes;
        set => SetProperty(ref _contactTypes, value);
    }

    public ICommand ContactTypeSelected { get; }

    protected override Task ClearModelData()
    {
        ContactTypes.Clear();
        return Task.CompletedTask;
    }

    private void LoadContactTypes()
    {
        var currentTypeId = _contactHelper.CurrentFilterType?.ItemId;
        ContactTypes.ReplaceRange(_contactHelper.AvailableContactTypes.Select(t => new SelectableItemDisplayModel
        {
            TypeId = t.ItemId,
            Description = t.ItemText,
            IsSelected = t.ItemId == currentTypeId
        }));
        LoadCompleted = true;
    }

    private async Task SelectContactTypeAsync(SelectableItemDisplayModel type)
    {
        _contactHelper.CurrentFilterType = _contactHelper.AvailableContactTypes.First(t => t.ItemId == type.TypeId);
        await NavigationHelper.PopAsync(Navigation);
    }
}
