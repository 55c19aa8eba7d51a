/*
 * Lets the user choose which trigger types fire device push notifications. ReceiveData keeps the
 * transfer's settings, builds the sorted list of trigger types offered for the user type and marks
 * those present in the transfer's list. ToggleType keeps "all" and "none" exclusive of every other
 * row, and UpdateTypes saves the selection, falling back to NoTypes when nothing is picked, sends
 * it to the notification settings model and pops the page, or shows a generic error.
 */
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
// ReSharper disable RedundantAssignment

namespace SyreRa.UI.Entities.PageModels.Settings;

public class TypesSettingsPageViewModel : NavigatingViewModel, ITypesSettingsPageViewModel
{
    /// <summary>
    /// Set in ReceiveData and passed to the save call, so UpdateTypesAsync relies on ReceiveData
    /// having run first.
    /// </summary>
    private DevicePushNotificationSettingsResult? _pushNotificationSettings;
    /// <summary>
    /// The order of this list sets both the display order and the order in which selected types are
    /// saved.
    /// </summary>
    private List<NotificationTriggerType> _allNotificationTriggerTypesForUserType = new List<NotificationTriggerType>();
    private readonly ISettingsService _settingsService;

    public TypesSettingsPageViewModel(ISettingsService settingsService,
        IAnalyticsService analytics,
        IMessageDialogService dialog,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analytics, dialog, userDataHelper, navigationHelper)
    {
        _settingsService = settingsService;

        NotificationTriggerTypes = new ObservableRangeCollection<SelectableItemDisplayModel>();
        Load = BaseCommand.FromTask((o) => LoadDataAsync());
        Retry = BaseCommand.FromTask((o) => RetryAsync());
        ToggleType = BaseCommand.FromTask(o => ToggleTypeAsync((SelectableItemDisplayModel)o));
        UpdateTypes = BaseCommand.FromTask(o => UpdateTypesAsync());
    }

    public ObservableRangeCollection<SelectableItemDisplayModel> NotificationTriggerTypes { get; }
    public ICommand ToggleType { get; }
    public ICommand UpdateTypes { get; }

    public override void ReceiveData<T>(object dataToReceive)
    {
        if (dataToReceive is not TypesSettingsDataTransfer transfer) return;

        _pushNotificationSettings = transfer.NotificationSettings;
        NotificationTriggerTypes.Clear();

        // The list is rebuilt from the enum on every receive, so it always reflects the current
        // enum members and user type.
        // None, All and ConversationThread are the project and conversation switches' values,
        // not device types this screen lists (ConvertTypeToDescription has no text for them).
        _allNotificationTriggerTypesForUserType = Enum.GetValues(typeof(NotificationTriggerType))
            .Cast<NotificationTriggerType>()
            .Where(t => t is not (NotificationTriggerType.None or NotificationTriggerType.All or NotificationTriggerType.ConversationThread))
            .ToList();
        // Ascending by the enum's integer value, so display order follows the enum numbering.
        _allNotificationTriggerTypesForUserType = _allNotificationTriggerTypesForUserType.OrderBy(SortNotificationTypes).ToList();
        // Removed before display models are built, so the type is neither shown nor ever saved for
        // this user.
        if (transfer.UserType == UserType.Subcontractor) //remove "Assigned only" type if the user is a subcontractor
        {
            _allNotificationTriggerTypesForUserType.RemoveAll((v) => v == NotificationTriggerType.TypesAssignedOnly);
        }
        NotificationTriggerTypes.AddRange(_allNotificationTriggerTypesForUserType.Select(ConvertToDisplayModel));

        var types = NotificationTriggerTypes.ToList();
        foreach (var notificationTriggerType in types)
        {
            // A row is selected when the transfer's list holds a value with the same int as its
            // TypeId; values not in the displayed list are ignored.
            notificationTriggerType.IsSelected =
                transfer.NotificationTriggerTypeList.Any(x => (int)x == notificationTriggerType.TypeId);
        }
    }

    private decimal SortNotificationTypes(NotificationTriggerType type)
    {
        return Convert.ToDecimal((int)type);
    }

    protected override Task ClearModelData()
    {
        NotificationTriggerTypes.Clear();
        return Task.CompletedTask;
    }

    /// <summary>
    /// TypeId carries the enum's int value, which ToggleType and UpdateTypesAsync use to map rows
    /// back to enum members.
    /// </summary>
    private SelectableItemDisplayModel ConvertToDisplayModel(NotificationTriggerType type)
    {
        return new SelectableItemDisplayModel
        {
            Description = ConvertTypeToDescription(type),
            GroupName = "",
            TypeId = (int)type
        };
    }
    
    /// <summary>
    /// Throws ArgumentOutOfRangeException for any member without a case, so an enum member not
    /// excluded in ReceiveData would throw while the list is built.
    /// </summary>
    public static string ConvertTypeToDescription(NotificationTriggerType type)
    {
        return type switch
        {
            NotificationTriggerType.NoTypes => GetTranslation("None"),
            NotificationTriggerType.TypeAll => GetTranslation("All"),
            NotificationTriggerType.TypesAssignedOnly => GetTranslation("AssignedOnly"),
            NotificationTriggerType.TypesWhereIResponded => GetTranslation("WhereResponded"),
            NotificationTriggerType.TypesAtMentionsOnly => GetTranslation("AtMentionsOnly"),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };
    }

    private async Task LoadDataAsync()
    {
        LoadCompleted = true;
        IsBusy = false;
        ShowErrorScreen = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Retry only repeats the flag reset, as no data is fetched.
    /// </summary>
    private Task RetryAsync() => LoadDataAsync();

    private async Task ToggleTypeAsync(SelectableItemDisplayModel selectableItemDisplayModel)
    {
        var allorNoneNotificationTriggerTypes = new List<int> { (int)NotificationTriggerType.TypeAll, (int)NotificationTriggerType.NoTypes };

        var item = NotificationTriggerTypes.FirstOrDefault(i => i.TypeId == selectableItemDisplayModel.TypeId);
        // A row not in the current list is ignored.
        if (item is null) return;
        item.IsSelected = !item.IsSelected;

        // Only selecting clears other rows; deselecting changes nothing else. Example: with
        // TypeAll selected, tapping TypesAssignedOnly selects it and clears TypeAll; tapping
        // NoTypes then clears every other row, including TypesAssignedOnly.
        if (item.IsSelected)
        {
            var otherSelectedTypes = allorNoneNotificationTriggerTypes.Contains(item.TypeId)
                ? NotificationTriggerTypes.Where(x => x.TypeId != item.TypeId && x.IsSelected).ToList()
                : NotificationTriggerTypes.Where(x => allorNoneNotificationTriggerTypes.Contains(x.TypeId) && x.IsSelected).ToList();

            otherSelectedTypes.ForEach(y => y.IsSelected = false);
        }
        
        await Task.CompletedTask;
    }

    private async Task UpdateTypesAsync()
    {
        // Fetched before the try so both the false-result path and the catch can show them.
        var title = GetTranslation("Default_Error_Title");
        var body = GetTranslation("Default_Error_Body");

        try
        {
            // Walking the sorted enum list rather than the display rows keeps the saved order
            // equal to the display order.
            var selectedTypes = _allNotificationTriggerTypesForUserType
                .Where(nt => NotificationTriggerTypes.Any(x => (int)nt == x.TypeId && x.IsSelected)).ToList();

            // An empty selection is saved as NoTypes, so deselecting every row sends a list of
            // just NoTypes.
            if (!selectedTypes.Any())
                selectedTypes = _allNotificationTriggerTypesForUserType.Where(nt => nt == NotificationTriggerType.NoTypes)
                    .ToList();

            var result = await _settingsService.UpdateNotificationTriggerType(selectedTypes, _pushNotificationSettings!);
            // On a false result the user sees the error and stays on the page, and nothing is sent
            // to the other model.
            if (!result)
            {
                await DisplayMessage(title, body);
                return;
            }

            // The list sent is the same one that was saved.
            NavigationHelper.SendDataToModel<ITypesSettingsPageViewModel, INotificationSettingsPageViewModel>(
                selectedTypes);
            await NavigationHelper.PopAsync(Navigation, false);
        }
        catch (Exception ex)
        {
            // Exceptions are logged and shown with the same generic message; the page stays open.
            LogException(ex);
            await DisplayMessage(title, body);
        }
    }

    bool INavigatingViewModel.IsBusy
    {
        get => this.IsBusy;
        set => this.IsBusy = value;
    }
}
