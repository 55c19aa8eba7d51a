/*
 * Backs the contacts tab: it loads contact settings, then contact types, then contacts, and shows
 * them grouped by letter, filtered by type and by search text. Each load runs settings, types and
 * contacts in that order. Types are read from the loaded settings, and the type step sets the
 * current filter that the contact filtering then reads. Contacts pass through three lists: all
 * contacts, those of the chosen type, and those matching the search text. The last of these is
 * sorted and grouped into Contacts. Commands cover adding, selecting, refreshing, retrying,
 * opening the filter page and searching; the add/edit page sends edited contacts back through
 * ReceiveData.
 */
using AutoMapper;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;
using Contact = SyreRa.Core.Entities.Responses.Contacts.Contact;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using FFImageLoading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Contacts;

public class ContactsPageViewModel : NavigatingViewModel, IContactsPageViewModel, INavigatingViewModel
{
    private readonly ICurrentContactHelper _contactHelper;
    private readonly IContactsService _contactsService;
    private readonly IImageService _imageService;
    private readonly ISettingsService _settingsService;
    private readonly IMapper _mapper;
    /// <summary>
    /// Filled by LoadContactSettingsAsync. It supplies the contact type list and is sent to the
    /// details page with each selected contact.
    /// </summary>
    private ContactSettings _contactSettings;
    private string _searchText;
    private bool _showAddToolbarItem;
    private bool _showNoMatchesFoundScreen;
    private bool _showNoContactsScreen;
    private bool _showSearchButtons;
    /// <summary>
    /// The three lists can share one instance: an all-types filter reuses _allContacts, and a blank
    /// search reuses _filteredContacts, so a change to one is seen in the others.
    /// </summary>
    private List<FullContactDisplayModel> _allContacts = new List<FullContactDisplayModel>();
    private List<FullContactDisplayModel> _filteredContacts = new List<FullContactDisplayModel>();
    private List<FullContactDisplayModel> _searchResults = new List<FullContactDisplayModel>();
    /// <summary>
    /// Reset at the start of each load and set by any failing step. It drives ShowErrorScreen once
    /// the load finishes.
    /// </summary>
    private bool _subLoadFailed;
    private IContactsPageViewModel _contactsPageViewModelImplementation;

    public ContactsPageViewModel(
        IContactsService contactsService,
        ICurrentContactHelper contactHelper,
        IImageService imageService,
        ISettingsService settingsService,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper,
        IMapper mapper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _contactHelper = contactHelper;
        _imageService = imageService;
        _settingsService = settingsService;
        _mapper = mapper;
        _contactsService = contactsService;
        AddContact = BaseCommand.FromTask(AddContactAsync);
        CancelSearch = BaseCommand.FromTask(CancelSearchAsync);
        Contacts = new ObservableRangeCollection<Grouping<char, FullContactDisplayModel>>();
        Load = BaseCommand.FromTask(LoadDataAsync);
        ItemSelected = BaseCommand.FromTask<FullContactDisplayModel>(ItemSelectedAsync);
        RefreshData = BaseCommand.FromTask(RefreshDataAsync);
        Retry = BaseCommand.FromTask(RetryLoadingDataAsync);
        NavigateToFilterPage = BaseCommand.FromTask(NavigateToFilterPageAsync);
        SearchText = string.Empty;
        ShowSearchButtons = true;
        ShowErrorScreen = false;
        ShowAddToolbarItem = false;
        ShowNoMatchesFoundScreen = false;
        ShowNoContactsScreen = false;
        // The command parameter is cast to string, so it must be the search text or null.
        TextChanged = BaseCommand.FromTask(s => TextChangedAsync((string)s));
    }

    public ICommand AddContact { get; }
    public ICommand CancelSearch { get; }
    public ObservableRangeCollection<Grouping<char, FullContactDisplayModel>> Contacts { get; }
    public ICommand ItemSelected { get; }
    public ICommand NavigateToFilterPage { get; }
    public ICommand RefreshData { get; }

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public bool ShowAddToolbarItem
    {
        get => _showAddToolbarItem;
        private set => SetProperty(ref _showAddToolbarItem, value);
    }

    public bool ShowNoMatchesFoundScreen
    {
        // Reads false while IsBusy, whatever value is stored, so the no-matches screen stays
        // hidden during a load.
        get => _showNoMatchesFoundScreen && !IsBusy;
        set => SetProperty(ref _showNoMatchesFoundScreen, value);
    }

    public bool ShowSearchButtons
    {
        get => _showSearchButtons;
        private set => SetProperty(ref _showSearchButtons, value);
    }

    public ICommand TextChanged { get; }
    public bool ShowNoContactsScreen
    {
        get => _showNoContactsScreen;
        set => SetProperty(ref _showNoContactsScreen, value);
    }
    /// <summary>
    /// Explicit interface member that forwards to the base IsBusy, so navigation code and bindings
    /// see one flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Assigns backing fields directly instead of using the property setters, so no change
    /// notifications are raised for the search text or screen flags.
    /// </summary>
    protected override Task ClearModelData()
    {
        _contactHelper.CurrentContact = null;
        _contactHelper.AvailableContactTypes.Clear();
        _contactHelper.CurrentFilterType = null;
        Contacts.Clear();
        _allContacts.Clear();
        _filteredContacts.Clear();
        _searchResults.Clear();
        _searchText = string.Empty;
        _showAddToolbarItem = _showNoMatchesFoundScreen = false;
        _showSearchButtons = true;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sorts by LastName then FirstName, then makes one group per distinct NameSort value, keyed by
    /// its first character. GroupBy keeps first-seen order, so groups follow the sort. Two NameSort
    /// values with the same first letter give two groups with the same key, and an empty NameSort
    /// throws in First().
    /// </summary>
    private static List<Grouping<char, FullContactDisplayModel>> GetGroupedContacts(IEnumerable<FullContactDisplayModel> contactList) =>
        contactList.OrderBy(x => x.LastName)
                   .ThenBy(c => c.FirstName)
                   .GroupBy(contact => contact.NameSort)
                   .Select(contactGroup => new Grouping<char, FullContactDisplayModel>(contactGroup.Key.First(), contactGroup))
                   .ToList();

    private async Task AddContactAsync()
    {
        if (IsBusy)
            return;

        // A new contact is a model whose ContactId and AddressId are both -1. It is sent to the
        // add/edit page before navigating, so that page has it on arrival.
        var newContact = new FullContactDisplayModel
        {
            Address = new AddressDisplayModel { AddressId = -1 }, ContactId = -1
        };

        NavigationHelper.SendDataToModel<IContactsPageViewModel, IAddEditContactPageViewModel>(newContact);
        await NavigationHelper.NavigateAsync<IAddEditContactPageViewModel>(Navigation, true);
    }

    private async Task CancelSearchAsync()
    {
        SearchText = string.Empty;
        // Clearing the search points _searchResults back at the type-filtered list before the
        // groups are rebuilt.
        await FilterBySearchString(string.Empty);
        SetupContactsForDisplay();
    }

    private async Task FilterBySearchString(string text)
    {
        // A blank search reuses the filtered list itself rather than a copy.
        if (text.IsBlank())
        {
            _searchResults = _filteredContacts;
            return;
        }

        _searchResults = _filteredContacts.Where(c => IsAMatch(text, c)).ToList();
        await Task.CompletedTask;
    }

    private async Task FilterContactsAsync()
    {
        // ItemId -9999 is the "All Contact Types" entry added in LoadContactTypesAsync and keeps
        // every contact; any other id keeps the contacts with that ContactTypeId.
        // CurrentFilterType must already be set, which LoadContactTypesAsync does earlier in the
        // same load.
        _filteredContacts = _contactHelper.CurrentFilterType.ItemId == -9999 ?
                                _allContacts :
                                _allContacts.Where(i => i.ContactTypeId == _contactHelper.CurrentFilterType.ItemId).ToList();
        await Task.CompletedTask;
    }

    private async Task<List<FullContactDisplayModel>> GetContactList()
    {
        var contacts = await _contactsService.GetContacts();
        // A missing response is treated as a connection failure. It shows the error
        // message and sets _subLoadFailed.
        if (!contacts.IsNull())
            return contacts.Select(GetContactModel).ToList();

        ShowErrorMessage("Please check your connection or try again later.");
        _subLoadFailed = true;
        return new List<FullContactDisplayModel>();
    }

    /// <summary>
    /// IsCoConUser is true for any CoConUserOId other than -1.
    /// </summary>
    private FullContactDisplayModel GetContactModel(Contact contact) =>
        new()
        {
            ContactId = contact.ContactId,
            ContactTypeId = contact.ContractorContactTypeId,
            ContactTypeName = contact.ContractorContactTypeName,
            Company = contact.CompanyName,
            FirstName = contact.FirstName,
            LastName = contact.LastName,
            ImageUrl = contact.ImageUrl,
            IsCoConUser = contact.CoConUserOId != -1
        };

    private bool IsAMatch(string text, FullContactDisplayModel c)
    {
        var searchString = text.ToLowerInvariant();
        // With a space in the search, the full name is tried in both orders. For example, "ann
        // lee" matches FirstName "Ann" and LastName "Lee", and so does "lee ann". Otherwise a
        // match on any one field is enough.
        if (searchString.Contains(' '))
        {
            var fullName = (c.FirstName + " " + c.LastName).ToLowerInvariant();
            if (fullName.IsPopulated() && fullName!.Contains(searchString))
                return true;

            fullName = (c.LastName + " " + c.FirstName).ToLowerInvariant();
            if (fullName.IsPopulated() && fullName!.Contains(searchString))
                return true;
        }

        // Each field is checked case-insensitively and skipped when blank, so null names and
        // companies never match.
        var firstNameContains = !c.FirstName.IsBlank() && c.FirstName.Contains(searchString, StringComparison.InvariantCultureIgnoreCase);
        var lastNameContains = !c.LastName.IsBlank() && c.LastName.Contains(searchString, StringComparison.InvariantCultureIgnoreCase);
        var companyContains = !c.Company.IsBlank() && c.Company.Contains(searchString, StringComparison.InvariantCultureIgnoreCase);

        return firstNameContains || lastNameContains || companyContains;
    }

    private async Task ItemSelectedAsync(FullContactDisplayModel contactModel)
    {
        LogEvent("Contact Selected", "Contact ID", $"{contactModel.ContactId}");
        // The helper holds the mapped FullContact, and the details page gets the display model
        // itself.
        _contactHelper.CurrentContact = _mapper.Map<FullContact>(contactModel);
        // The contact and the settings are sent separately, both keyed to Contacts, the key the
        // details model is registered and the add/edit page sends under. The details page
        // receives both before navigation.
        NavigationHelper.SendDataToModel<IContactsPageViewModel, IContactDetailsPageViewModel>(contactModel, ParentPageKey.Contacts);
        NavigationHelper.SendDataToModel<IContactsPageViewModel, IContactDetailsPageViewModel>(_contactSettings, ParentPageKey.Contacts);
        await NavigationHelper.NavigateAsync<IContactDetailsPageViewModel>(Navigation,
            ParentPageKey.Contacts);
    }

    private async Task LoadContactSettingsAsync(int secondsBetweenLoads)
    {
        // Settings reuse the last value until the refresh window passes.
        if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            return;

        _contactSettings = await _settingsService.GetContactSettings();
    }

    private async Task LoadContactsInternalAsync(int secondsBetweenLoads)
    {
        // An edit from the add/edit page forces a reload even when the list is fresh. The flag is
        // cleared after the fetch, whether or not the fetch succeeds.
        var forceRefresh = _contactHelper.HasBeenUpdatedByAddEdit;
        _contactHelper.CurrentContact = null;

        // A reload is skipped only when contacts are already shown and the window has not passed.
        if (!forceRefresh && Contacts.Any() && !NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            return;

        _allContacts = await GetContactList();
        if (!_allContacts.IsEmpty())
        {
            // The refresh time and error screen are updated only when contacts came back, so an
            // empty result leaves both unchanged.
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;
        }
        _contactHelper.HasBeenUpdatedByAddEdit = false;
    }

    private async Task LoadContactTypesAsync()
    {
        ShowAddToolbarItem = false;
        // Types are reused for 15 seconds if any real type is present. A list holding only the -1
        // placeholder is always reloaded.
        if (_contactHelper.AvailableContactTypes.Any(c => c.ItemId != -1) && !NeedsToRefresh(TimeSpan.FromSeconds(15)))
        {
            ShowAddToolbarItem = true;
            return;
        }

        // This is the settings' own list, so the entries added below change it in place.
        var availableContactTypes = _contactSettings.ContactTypes;
        if (availableContactTypes.IsNull())
        {
            ErrorHappened(new Exception("Unable to load contact types"));
            availableContactTypes = new List<GenericListItem>(1)
            {
                new() { ItemId = -1, ItemText = "No contact types found." }
            };

            _subLoadFailed = true;
        }

        // The "All Contact Types" entry is added only when it is missing, so reloading the same
        // settings does not duplicate it.
        if (availableContactTypes.All(i => i.ItemId != -9999))
        {
            availableContactTypes.Add(new GenericListItem
            {
                ItemId = -9999,
                ItemText = "All Contact Types"
            });
        }

        _contactHelper.AvailableContactTypes.Clear();
        _contactHelper.AvailableContactTypes.AddRange(availableContactTypes);
        // Raises the name "AvailableContactTypes" for bindings on this model.
        OnPropertyChanged(nameof(_contactHelper.AvailableContactTypes));
        // An existing filter choice is kept. Only the first load defaults to the all-types entry,
        // which the step above ensures exists.
        _contactHelper.CurrentFilterType ??= _contactHelper.AvailableContactTypes.First(t => t.ItemId == -9999);
        ShowAddToolbarItem = true;
        await Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        await LoadDataInternalAsync();
    }

    private async Task LoadDataInternalAsync(int secondsBetweenLoads = 300)
    {
        try
        {
            IsBusy = true;
            _subLoadFailed = false;
            ShowNoMatchesFoundScreen = false;
            // Settings always use a 300-second window, whatever window the caller passes for
            // contacts.
            await LoadContactSettingsAsync(300);
            await LoadContactTypesAsync();
            await LoadContactsInternalAsync(secondsBetweenLoads);
            // With no contacts the filter, search and regrouping are skipped, so Contacts is not
            // rebuilt in this load.
            if (_allContacts.Any())
            {
                // Image work is paused while the grouped list is replaced, then resumed.
                _imageService.SetPauseWork(true);
                await FilterContactsAsync();
                await FilterBySearchString(SearchText);
                SetupContactsForDisplay();
                _imageService.SetPauseWork(false);
            }

            LoadCompleted = true;
            ShowNoContactsScreen = !_allContacts.Any();
            ShowErrorScreen = _subLoadFailed;
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task NavigateToFilterPageAsync()
    {
        if (IsBusy)
            return;

        await NavigationHelper.NavigateAsync<IContactFilterPageViewModel>(Navigation);
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        FullContactDisplayModel model = default!;
        // Acts only on data sent from the add/edit page that is a FullContactDisplayModel.
        // Anything else is ignored.
        if (typeof(T) != typeof(AddEditContactPageViewModel) || (model = dataToReceive as FullContactDisplayModel) == null)
            return;

        // An existing contact with the same ContactId is updated in place, and otherwise the model
        // is appended. Contacts is not regrouped here.
        var contact = _allContacts.FirstOrDefault(c => c.ContactId == model.ContactId);

        if (!contact.IsNull())
        {
            contact!.CopyValuesFrom(model);
        }
        else
            _allContacts.Add(model);
    }

    private async Task RefreshDataAsync()
    {
        IsRefreshing = true;
        // A 1-second window makes a pull-to-refresh reload anything older than a second.
        await LoadDataInternalAsync(1);
        IsRefreshing = false;
    }

    private async Task RetryLoadingDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        // Retry also uses a 1-second window and sets the busy and incomplete state first, as
        // LoadDataAsync does.
        await LoadDataInternalAsync(1);
    }

    private void SetupContactsForDisplay()
    {
        // Only _searchResults is shown after a search has run. The other list is used only while
        // _searchResults is null.
        var contactsToDisplayFrom = _searchResults ?? _filteredContacts;
        // An empty result with search text shows the no-matches screen, and an empty result with
        // no search text shows the no-contacts screen. For example, searching "zz" with no hits
        // gives no-matches.
        ShowNoMatchesFoundScreen = _searchResults.Any() == false && !string.IsNullOrEmpty(SearchText);
        ShowNoContactsScreen = _searchResults.Any() == false && string.IsNullOrEmpty(SearchText);
        Contacts.ReplaceRange(GetGroupedContacts(contactsToDisplayFrom));
    }

    private async Task TextChangedAsync(string text)
    {
        await FilterBySearchString(text);
        SetupContactsForDisplay();
    }
}
