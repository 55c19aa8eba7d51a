/*
 * Backs a page for entering notes at clock-out. The time clock data must arrive through
 * TransferredData before Load runs, because loading reads it with no null check. Load fills the
 * project, activity and entry type labels from the current entry and the lookup lists, and
 * restores the last saved notes. SaveNotes stores the notes under the same key, passes them to the
 * new time clock view model and pops back.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

public class ClockOutNotesPageViewModel : NavigatingViewModel, IClockOutNotesPageViewModel, INavigatingViewModel
{
    private readonly IPersistedDataWrapper _persistedData;
    private string _activity;
    /// <summary>
    /// Set only through TransferredData and read by LoadUserInterfaceElements.
    /// </summary>
    private TimeClockData _currentTimeClockData;
    private string _entryType;
    private string _notesText;
    private string _projectName;

    public ClockOutNotesPageViewModel(IPersistedDataWrapper persistedData, IAnalyticsService analytics,
            IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analytics, null, userDataHelper, navigationHelper)
    {
        _persistedData = persistedData;

        Load = BaseCommand.FromAction(_ => LoadUserInterfaceElements(), null);
        SaveNotes = BaseCommand.FromTask(async () => await SaveNotesAsync(), null);

        LocalStorageDocuments =
        [
            "tc_001",
            "tc_002"
        ];
    }

    public override object TransferredData
    {
        // A value that is not TimeClockData throws on the cast.
        set => _currentTimeClockData = (TimeClockData)value;
    }

    public string Activity { get => _activity; set => SetProperty(ref _activity, value); }

    public string EntryType { get => _entryType; set => SetProperty(ref _entryType, value); }

    public string NotesText { get => _notesText; set => SetProperty(ref _notesText, value); }

    public string ProjectName { get => _projectName; set => SetProperty(ref _projectName, value); }

    public ICommand SaveNotes { get; }

    protected override Task ClearModelData()
    {
        // Assigns the backing fields directly, so no property-change notifications are raised.
        _activity = _entryType = _notesText = _projectName = string.Empty;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Explicit interface member that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

    private void LoadUserInterfaceElements()
    {
        ProjectName = _currentTimeClockData.CurrentEntry.ProjectName;

        // A missing cost code id becomes the type's default value, which is then looked up like
        // any other id.
        var costCodeId = _currentTimeClockData.CurrentEntry.CostCodeId.GetValueOrDefault();
        // With duplicate ids the first match wins. With no match, the translated fallback text is
        // shown.
        var costCodeDescription = _currentTimeClockData.Activities.Where(x => x.Id == costCodeId).ToList()
            .FirstOrDefault()?.Description;
        Activity = costCodeDescription ?? GetTranslation("No Activity Found");

        var timeEntryTypeId = _currentTimeClockData.CurrentEntry.ContractorTimeEntryTypeId.GetValueOrDefault();
        var timeEntryDescription = _currentTimeClockData.EntryTypes.Where(x => x.Id == timeEntryTypeId).ToList()
            .FirstOrDefault()?.Description;
        EntryType = timeEntryDescription ?? GetTranslation("No Time Entry Type Found");

        // Uses the key that SaveNotesAsync writes, so earlier notes come back on the next visit.
        NotesText = _persistedData.GetValueOrDefault<string>("LastSavedNotes", string.Empty);

        LogEvent("ClockOutNotesPageLoadingSuccessfull");
        LoadCompleted = true;
    }

    private async Task SaveNotesAsync()
    {
        LogEvent("NotesSaved");

        // Blank notes are stored as an empty string, but the unaltered NotesText is what gets sent
        // onward.
        _persistedData.PersistValue("LastSavedNotes",
            NotesText.IsBlank() ? string.Empty : NotesText);

        NavigationHelper.SendDataToModel<IClockOutNotesPageViewModel, INewTimeClockViewModel>(NotesText);
        await PopOutToClockOutPage();
    }

    private async Task PopOutToClockOutPage()
    {
        LogEvent("NavigatingtoClockOutPagefromClockOutNotes");
        await NavigationHelper.PopAsync(Navigation);
    }
}
