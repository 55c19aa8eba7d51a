/*
 * Backs a page that adds or edits a contact's sales opportunity and saves it through the contacts
 * service. ReceiveData takes the contact settings and fills the five picker lists. TransferredData
 * takes the opportunity and swaps each of its picks for the list item with the same TypeId. If the
 * opportunity arrives before the lists are filled, its picks stay as they came. Load sets up a new
 * opportunity's owner and the project flag, and UpdateOpportunity checks the title, maps the model
 * with -1 for every unset id or number, calls the service and leaves the page only on success.
 */
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;
using static SyreRa.UI.Entities.Commands.BaseCommand;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Contacts;

public sealed class AddEditOpportunityPageViewModel : NavigatingViewModel, IAddEditOpportunityPageViewModel
{
    /// <summary>
    /// Last settings passed to ReceiveData; SetupPickerLists reads them to rebuild the picker
    /// lists.
    /// </summary>
    private ContactSettings _currentSettings;
    private readonly IContactsService _contactsService;
    private readonly ICurrentContactHelper _contactHelper;
    private readonly IMapper _mapper;
    private bool _isProjectInfoAvailable;
    private ContactOpportunityDisplayModel _selectedOpportunity;

    /// <summary>
    /// Picker sources for the opportunity's stage, rating, source, project type and owner, each
    /// built from the settings with isNoneTypeAllowed set to true.
    /// </summary>
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadStages { get; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadRatings { get; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableLeadSources { get; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableProjectTypes { get; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableActiveUsers { get; } = new ObservableRangeCollection<SelectableItemDisplayModel>();

    public AddEditOpportunityPageViewModel(IContactsService contactsService,
                                        ICurrentContactHelper contactHelper,
                                        IAnalyticsService analyticsService,
                                        IMessageDialogService dialogService,
                                        IUserDataHelper userDataHelper,
                                        INavigationHelper navigationHelper,
                                        IMapper mapper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _contactsService = contactsService;
        _contactHelper = contactHelper;
        _mapper = mapper;

        // Both commands wrap async methods; Load sets LoadCompleted and UpdateOpportunity pops the
        // page on a successful save.
        Load = FromTask(LoadInitialDataAsync);

        UpdateOpportunity = FromTask(UpdateOpportunityAsync);
    }

    /// <summary>
    /// Gets the IsProjectInfoAvailable.
    /// </summary>
    public bool IsProjectInfoAvailable
    {
        get => _isProjectInfoAvailable;
        set => SetProperty(ref _isProjectInfoAvailable, value);
    }

    /// <summary>
    /// Sets the TransferredData.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            if (value is not ContactOpportunityDisplayModel dataToTransfer) return;

            // The pickers select their own items, so the opportunity's picks become the items
            // with the same ids (a pick that is in no list stays as it is).
            dataToTransfer.LeadStage = GetPickerItem(AvailableLeadStages, dataToTransfer.LeadStage);
            dataToTransfer.LeadRating = GetPickerItem(AvailableLeadRatings, dataToTransfer.LeadRating);
            dataToTransfer.LeadSource = GetPickerItem(AvailableLeadSources, dataToTransfer.LeadSource);
            dataToTransfer.ProjectType = GetPickerItem(AvailableProjectTypes, dataToTransfer.ProjectType);
            dataToTransfer.Owner = GetPickerItem(AvailableActiveUsers, dataToTransfer.Owner);
            SelectedOpportunity = dataToTransfer;
        }
    }

    /// <summary>
    /// A null pick stays null; otherwise it returns the first list item whose TypeId matches, or
    /// the pick itself if none does. For example, a pick with TypeId 5 becomes the list's own item
    /// with TypeId 5, so the picker can find it in its list.
    /// </summary>
    private static SelectableItemDisplayModel GetPickerItem(IEnumerable<SelectableItemDisplayModel> items, SelectableItemDisplayModel pick) =>
        pick is null ? null : items.FirstOrDefault(i => i.TypeId == pick.TypeId) ?? pick;

    /// <summary>
    /// Gets the Format of the date to use.
    /// </summary>
    public string DateFormat => ContractorUserInfo?.DateFormat.GetEnumDescription("ddd, MMM dd, yyyy") ?? "ddd, MMM dd, yyyy";

    /// <summary>
    /// Gets the Currency Symbol to use
    /// </summary>
    public string CurrencySymbol => UserInfo.ContractorUserCurrencySymbol;

    public ContactOpportunityDisplayModel SelectedOpportunity
    {
        get => _selectedOpportunity;
        set => SetProperty(ref _selectedOpportunity, value);
    }

    public ICommand UpdateOpportunity { get; }



    /// <summary>
    /// Resets the current contact, its types and filter in the shared contact helper, so this data
    /// does not carry over to the next contact page.
    /// </summary>
    protected override Task ClearModelData()
    {
        _contactHelper.CurrentContact = null;
        _contactHelper.AvailableContactTypes.Clear();
        _contactHelper.CurrentFilterType = null;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Prepares the initial state of the page.
    /// </summary>
    private async Task LoadInitialDataAsync()
    {
        // An OpportunityId of -1 marks a new opportunity, whose owner defaults to the active user
        // whose TypeId equals the signed-in user's id, or to null if none matches. The change is
        // on the nested model, so SelectedOpportunity's change is raised by hand.
        if (SelectedOpportunity?.OpportunityId == -1)
        {
            SelectedOpportunity.Owner = AvailableActiveUsers.FirstOrDefault(i => i.TypeId == UserData?.UserId);
            OnPropertyChanged(nameof(SelectedOpportunity));
        }

        // True unless ProjectId is -1; if the opportunity or its project is null, null != -1 also
        // gives true.
        IsProjectInfoAvailable = SelectedOpportunity?.OpportunityProject?.ProjectId != -1;

        LoadCompleted = true;

        // Nothing here is awaited, so the method finishes synchronously.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Updates the Opportunity with the latest info
    /// </summary>
    private async Task UpdateOpportunityAsync()
    {
        // The error texts are fetched before the try block so the catch block can use them. The
        // finally block clears IsBusy on every path, including the early returns.
        IsBusy = true;

        string title = GetTranslation("Default_Error_Title");
        string validationMessage = GetTranslation("Opportunity_Title_Required_Error");
        string updateOpportunityErrorMessage = GetTranslation("UpdateOpportunityError");

        try
        {
            if (SelectedOpportunity.Title.IsBlank() || SelectedOpportunity.Title.IsBlank())
            {
                await DisplayMessage(title, validationMessage);
                return;
            }

            // Read from the shared contact helper; a null CurrentContact throws here and ends in
            // the catch block with the update error message.
            int contactId = _contactHelper.CurrentContact.ContactId;

            ContactOpportunity opportunity = PrepareOpportunityForServiceCall();

            var result = await _contactsService.UpdateOpportunity(opportunity, contactId);

            // A validation error from the service keeps the user on the page with the entered data
            // intact.
            if (result.ValidationError)
            {
                await DisplayMessage(title, updateOpportunityErrorMessage);
                return;
            }

            // Popping happens only after a save with no validation error.
            await NavigationHelper.PopAsync(Navigation, false);
        }
        catch (Exception ex)
        {
            // The exception is reported and ShowErrorScreen is cleared, and the user is shown the
            // update error dialog.
            ErrorHappened(ex);
            ShowErrorScreen = false;

            await DisplayMessage(title, updateOpportunityErrorMessage);
        }
        finally
        {
            LoadCompleted = true;
            IsBusy = false;
        }
    }

    /// <summary>
    /// Maps the Opportunity to something the service can read.
    /// </summary>
    private ContactOpportunity PrepareOpportunityForServiceCall()
    {
        // AutoMapper copies the matching members first; the lines below then set the ids and
        // numbers with their own rules.
        ContactOpportunity opportunity = _mapper.Map<ContactOpportunityDisplayModel, ContactOpportunity>(SelectedOpportunity);

        // A missing pick or a TypeId of 0 or less is sent as -1. For example, TypeId 0 gives -1
        // and TypeId 7 gives 7.
        opportunity.LeadSourceId = SelectedOpportunity.LeadSource?.TypeId is null or <= 0 ? -1 : SelectedOpportunity.LeadSource.TypeId;
        opportunity.LeadStageId = SelectedOpportunity.LeadStage?.TypeId is null or <= 0 ? -1 : SelectedOpportunity.LeadStage.TypeId;
        opportunity.LeadRatingId = SelectedOpportunity.LeadRating?.TypeId is null or <= 0 ? -1 : SelectedOpportunity.LeadRating.TypeId;
        opportunity.ProjectTypeId = SelectedOpportunity.ProjectType?.TypeId is null or <= 0 ? -1 : SelectedOpportunity.ProjectType.TypeId;
        opportunity.OwnedByUserId = SelectedOpportunity.Owner?.TypeId is null or <= 0 ? -1 : SelectedOpportunity.Owner.TypeId;

        opportunity.Notes = SelectedOpportunity.Notes;

        // Empty probability and revenue are sent as -1.
        opportunity.SaleProbability = SelectedOpportunity.SaleProbablity ?? -1;
        opportunity.EstimatedRevenue = SelectedOpportunity.EstimatedRevenue ?? -1M;
        opportunity.OpportunityId = SelectedOpportunity.OpportunityId;

        return opportunity;
    }

    /// <summary>
    /// Anything other than ContactSettings is ignored, and T is not used.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (dataToReceive is not ContactSettings dataToTransfer) return;

        _currentSettings = dataToTransfer;

        SetupPickerLists();
    }

    private void SetupPickerLists()
    {
        // A list is replaced only when the settings hold entries for it; an empty settings list
        // leaves the earlier items in place. Each replaced list raises its own property change.
        if (_currentSettings.LeadStages.Any())
        {
            AvailableLeadStages.Clear();
            AvailableLeadStages.ReplaceRange(_currentSettings.LeadStages.ConvertToDisplayList(_mapper, isNoneTypeAllowed: true));

            OnPropertyChanged(nameof(AvailableLeadStages));
        }

        if (_currentSettings.LeadRatings.Any())
        {
            AvailableLeadRatings.Clear();
            AvailableLeadRatings.ReplaceRange(_currentSettings.LeadRatings.ConvertToDisplayList(_mapper, isNoneTypeAllowed: true));

            OnPropertyChanged(nameof(AvailableLeadRatings));
        }

        if (_currentSettings.LeadSources.Any())
        {
            AvailableLeadSources.Clear();
            AvailableLeadSources.ReplaceRange(_currentSettings.LeadSources.ConvertToDisplayList(_mapper, isNoneTypeAllowed: true));

            OnPropertyChanged(nameof(AvailableLeadSources));
        }

        if (_currentSettings.LeadProjectTypes.Any())
        {
            AvailableProjectTypes.Clear();
            AvailableProjectTypes.ReplaceRange(_currentSettings.LeadProjectTypes.ConvertToDisplayList(_mapper, isNoneTypeAllowed: true));

            OnPropertyChanged(nameof(AvailableProjectTypes));
        }

        if (_currentSettings.ActiveUsers.Any())
        {
            AvailableActiveUsers.Clear();
            AvailableActiveUsers.ReplaceRange(_currentSettings.ActiveUsers.ConvertToDisplayList(_mapper, isNoneTypeAllowed: true));

            OnPropertyChanged(nameof(AvailableActiveUsers));
        }
    }
}
