/*
 * A view model for one contact's details page. It starts from the contact sent to it, or from an
 * app user's id that it resolves to a contact on the first load. LoadDataAsync then fetches
 * details, activities and opportunities, copies them onto the same CurrentContact instance,
 * publishes the result through the current-contact helper, and builds the two grouped sections of
 * DisplayList. The item and add-opportunity commands forward the contact settings to the
 * opportunity page before navigating there. The call, email, directions and copy commands act on
 * the values shown, directly or through long-press menus.
 */
using System.Windows.Input;
using AutoMapper;
using CommunityToolkit.Maui.Core;
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Contacts;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Contacts;

/// <summary>
/// One contact's details: the contact sent by the list or the add/edit page, completed from the
/// server with its address, emails, phone numbers, opportunities and activities, and the call,
/// email, directions and copy actions on them. One instance per parent page key.
/// </summary>
public sealed class ContactDetailsPageViewModel : NavigatingViewModel, IContactDetailsPageViewModel
{
    /// <summary>
    /// These values serve as the section headers, the ItemType of the rows in each section, and the
    /// text of the placeholder row ("No activities").
    /// </summary>
    private const string ActivitiesItemType = "Activities";
    private const string OpportunitiesItemType = "Opportunities";

    private readonly IContactsService _contactsService;
    private readonly ICurrentContactHelper _contactHelper;
    private readonly IDevice _device;
    private readonly IClipboardHelper _clipboardHelper;
    private readonly IToastHelper _toastHelper;
    private readonly IMapper _mapper;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// Sent by the list or fetched on the user path. It supplies the lead-stage names of
    /// opportunity rows and is passed on to the opportunity page.
    /// </summary>
    private ContactSettings _contactSettings;
    /// <summary>
    /// A pending user id, set only by ReceiveData. It is cleared once the contact has been looked
    /// up, or when a contact arrives directly.
    /// </summary>
    private int? _userOId;
    private FullContactDisplayModel _currentContact;
    private bool _showAddress;
    private bool _showDirectionsButton;

    public ContactDetailsPageViewModel(IContactsService contactsService,
                                       ICurrentContactHelper contactHelper,
                                       IDevice device,
                                       IClipboardHelper clipboardHelper,
                                       IToastHelper toastHelper,
                                       IAnalyticsService analyticsService,
                                       IMessageDialogService dialogService,
                                       IUserDataHelper userDataHelper,
                                       INavigationHelper navigationHelper,
                                       IMapper mapper,
                                       ISettingsService settingsService)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _settingsService = settingsService;
        _contactsService = contactsService;
        _contactHelper = contactHelper;
        _device = device;
        _clipboardHelper = clipboardHelper;
        _toastHelper = toastHelper;
        _mapper = mapper;

        // Starts as an empty model, so the page's bindings never see a null contact.
        _currentContact = new FullContactDisplayModel();
        DisplayList = new ObservableRangeCollection<Grouping<Tuple<string, bool>, DefaultTwoRowDisplayModel>>();

        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(LoadDataAsync);
        // The parameter is the phone number or email string bound to the tapped row.
        CallPhoneNumber = BaseCommand.FromTask(p => CallPhoneNumberAsync((string)p));
        SendEmail = BaseCommand.FromTask(e => SendEmailAsync((string)e));
        GetDirections = BaseCommand.FromTask(GetDirectionsAsync);
        NavigateToEdit = BaseCommand.FromTask(NavigateToEditAsync);
        ShowAddressLongPressMenu = BaseCommand.FromTask(ShowAddressLongPressMenuAsync);
        ShowEmailLongPressMenu = BaseCommand.FromTask(e => ShowEmailLongPressMenuAsync((string)e));
        ShowPhoneLongPressMenu = BaseCommand.FromTask(p => ShowPhoneLongPressMenuAsync((string)p));
        // A parameter that is not a DefaultTwoRowDisplayModel arrives as null, which
        // DisplayItemSelectedAsync ignores.
        DisplayItemSelected = BaseCommand.FromTask<DefaultTwoRowDisplayModel>(DisplayItemSelectedAsync);
        NavigateToAddOpportunity = BaseCommand.FromTask(NavigateToAddOpportunityAsync);
    }

    public ICommand CallPhoneNumber { get; }

    public FullContactDisplayModel CurrentContact
    {
        get => _currentContact;
        private set => SetProperty(ref _currentContact, value);
    }

    public ObservableRangeCollection<Grouping<Tuple<string, bool>, DefaultTwoRowDisplayModel>> DisplayList { get; }

    public ICommand DisplayItemSelected { get; }

    public ICommand GetDirections { get; }

    public ICommand NavigateToAddOpportunity { get; }

    public ICommand NavigateToEdit { get; }

    public ICommand SendEmail { get; }

    public bool ShowAddress
    {
        get => _showAddress;
        set => SetProperty(ref _showAddress, value);
    }

    public bool ShowDirectionsButton
    {
        get => _showDirectionsButton;
        set => SetProperty(ref _showDirectionsButton, value);
    }

    public ICommand ShowAddressLongPressMenu { get; }

    public ICommand ShowEmailLongPressMenu { get; }

    public ICommand ShowPhoneLongPressMenu { get; }

    /// <summary>
    /// Explicit interface implementation that maps the interface's IsBusy onto the base view
    /// model's IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    private string CopyTranslation => GetTranslation("Copy");

    /// <summary>
    /// When ContractorUserInfo is null, the fixed pattern is used.
    /// </summary>
    private string DateFormat => ContractorUserInfo?.DateFormat.GetEnumDescription("ddd, MMM dd, yyyy") ?? "ddd, MMM dd, yyyy";

    /// <summary>
    /// The list and the add/edit page send the contact to show, the project info page the id of
    /// the app user whose contact it is; the list also sends the contact settings, which the
    /// opportunity page's pickers need. Anything else is ignored.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        switch (dataToReceive)
        {
            case FullContactDisplayModel contact:
                CurrentContact = contact;
                // A contact sent directly cancels any pending user lookup.
                _userOId = null;
                break;
            case int userOId:
                // Resetting to an empty model keeps the previous contact's data from showing while
                // the user's contact loads.
                CurrentContact = new FullContactDisplayModel();
                _userOId = userOId;
                break;
            case ContactSettings settings:
                _contactSettings = settings;
                break;
        }
    }

    protected override Task ClearModelData()
    {
        _contactHelper.CurrentContact = null;
        _contactSettings = null;
        CurrentContact = new FullContactDisplayModel();
        DisplayList.Clear();
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        // While IsBusy is true, item selection, add opportunity and edit all return at once.
        IsBusy = true;
        LoadCompleted = false;

        try
        {
            // A user's contact is looked up once; its details then load as any contact's do.
            if (_userOId is { } userOId)
            {
                // Values are copied into the existing instance instead of replacing it, so the
                // page's bindings stay attached.
                CurrentContact.CopyValuesFrom(_mapper.Map<FullContactDisplayModel>(await _contactsService.GetContactWithDetails(userOId)));
                // Settings are fetched only when the list did not already send them.
                _contactSettings ??= await _settingsService.GetContactSettings();
                // Cleared so that Retry or the next Load skips the lookup and reloads by contact
                // id.
                _userOId = null;
            }

            // A contact without an id is requested as -1.
            var contactId = CurrentContact.ContactId ?? -1;
            var details = await _contactsService.GetContactDetails(contactId);
            // On a null response the method returns with LoadCompleted still false. The finally
            // block still clears IsBusy.
            if (details.IsNull())
            {
                ShowErrorMessage("Please check your connection or try again later.");
                return;
            }

            // SetDetails runs before the lists are filled. It keeps the contact's existing
            // Activities collection, and the next lines refill that same collection.
            SetDetails(details);
            // A null list from the service is treated as empty.
            var activities = await _contactsService.GetContactActivities(contactId) ?? [];
            var opportunities = await _contactsService.GetContactOpportunities(contactId) ?? [];

            CurrentContact.Activities.ReplaceRange(activities.Select(GetActivityModel));
            CurrentContact.Opportunities.ReplaceRange(opportunities.Select(o => _mapper.Map<ContactOpportunityDisplayModel>(o)));
            CurrentContact.DetailsHaveBeenSet = true;

            // The opportunity and activity pages read the contact being viewed from the helper.
            _contactHelper.UpdateCurrent(_mapper.Map<FullContact>(CurrentContact));

            var address = CurrentContact.Address;
            // The address shows only when at least one of these five fields has text. A string
            // concatenation treats null as empty. Example: only Country set gives an empty string,
            // so ShowAddress is false.
            ShowAddress = address is not null && !(address.AddressLine1 + address.AddressLine2 + address.City + address.State + address.PostalCode).IsBlank();
            ShowDirectionsButton = ShowAddress;

            // Opportunities come first with their add flag set to true. Activities come second
            // with it set to false.
            DisplayList.ReplaceRange(
            [
                GetGroup(OpportunitiesItemType, true, CurrentContact.Opportunities.Select(GetOpportunityRow)),
                GetGroup(ActivitiesItemType, false, CurrentContact.Activities)
            ]);

            ShowErrorScreen = false;
            LoadCompleted = true;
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

    /// <summary>
    /// Copies the server's details onto the shown contact in place, so the page's bindings to it
    /// keep working.
    /// </summary>
    private void SetDetails(ContactDetails details)
    {
        // The mapping uses the map from FullContact to FullContactDisplayModel, with details as
        // its source.
        var contact = _mapper.Map<FullContact, FullContactDisplayModel>(details);
        contact.IsCoConUser = details.IsBelroVikUser;
        // The current Activities collection is carried over, so CopyValuesFrom does not swap in a
        // different instance.
        contact.Activities = CurrentContact.Activities;
        CurrentContact.CopyValuesFrom(contact);
    }

    /// <summary>
    /// ActivityId fills both ids. SecondaryText is null when the activity has no date.
    /// </summary>
    private ContactActivityDisplayModel GetActivityModel(ContactActivity activity) => new()
    {
        ActivityId = activity.ActivityId,
        ItemId = activity.ActivityId,
        ItemType = ActivitiesItemType,
        PrimaryText = activity.Title,
        SecondaryText = activity.ActivityDate?.ToString(DateFormat)
    };

    /// <summary>
    /// A blank title falls back to the project name. The lead-stage text is found by matching the
    /// stage's TypeId against the settings' ItemId. It is null when there are no settings or no
    /// match.
    /// </summary>
    private DefaultTwoRowDisplayModel GetOpportunityRow(ContactOpportunityDisplayModel opportunity) => new()
    {
        ItemId = opportunity.OpportunityId,
        ItemType = OpportunitiesItemType,
        PrimaryText = opportunity.Title.IsBlank() ? opportunity.OpportunityProject?.Name : opportunity.Title,
        SecondaryText = _contactSettings?.LeadStages?.FirstOrDefault(s => s.ItemId == opportunity.LeadStage?.TypeId)?.ItemText
    };

    /// <summary>
    /// A section with no items gets one empty row, so its header still shows.
    /// </summary>
    private static Grouping<Tuple<string, bool>, DefaultTwoRowDisplayModel> GetGroup(string header, bool showAdd, IEnumerable<DefaultTwoRowDisplayModel> items)
    {
        // The items are copied to a list so a placeholder can be added. Example: "Activities" with
        // no items gives one row, "No activities", with IsEmpty set to true.
        var rows = items.ToList();
        if (rows.IsEmpty())
            rows.Add(new DefaultTwoRowDisplayModel { IsEmpty = true, ItemType = header, PrimaryText = $"No {header.ToLowerInvariant()}" });

        return new Grouping<Tuple<string, bool>, DefaultTwoRowDisplayModel>(Tuple.Create(header, showAdd), rows);
    }

    private async Task DisplayItemSelectedAsync(DefaultTwoRowDisplayModel item)
    {
        // Placeholder rows and taps during a load are ignored.
        if (IsBusy || item is null || item.IsEmpty)
            return;

        // Only activity rows are ContactActivityDisplayModel. Opportunity rows are plain models,
        // so they are matched back to their opportunity by ItemId.
        if (item is ContactActivityDisplayModel activity)
        {
            await NavigationHelper.NavigateAsync<IContactActivityDetailsPageViewModel>(Navigation,
                new ContactAcitivityDataTransfer { ContactActivity = activity });
            return;
        }

        var opportunity = CurrentContact.Opportunities.FirstOrDefault(o => o.OpportunityId == item.ItemId);
        if (opportunity is null)
            return;

        await NavigateToOpportunityAsync(opportunity);
    }

    private async Task NavigateToAddOpportunityAsync()
    {
        if (IsBusy)
            return;

        // An id of -1 marks a new opportunity, and a project id of -1 one with no linked project.
        await NavigateToOpportunityAsync(new ContactOpportunityDisplayModel
        {
            OpportunityId = -1,
            OpportunityProject = new ProjectBasicInfo { ProjectId = -1 }
        });
    }

    private async Task NavigateToOpportunityAsync(ContactOpportunityDisplayModel opportunity)
    {
        // Settings are sent before navigating, so the opportunity page has them when it opens.
        // Nothing is sent when there are none.
        if (_contactSettings is not null)
            NavigationHelper.SendDataToModel<IContactDetailsPageViewModel, IAddEditOpportunityPageViewModel>(_contactSettings);

        await NavigationHelper.NavigateAsync<IAddEditOpportunityPageViewModel>(Navigation, opportunity);
    }

    private async Task NavigateToEditAsync()
    {
        if (IsBusy)
            return;

        // The same CurrentContact instance, not a copy made here, is handed to the edit page.
        NavigationHelper.SendDataToModel<IContactDetailsPageViewModel, IAddEditContactPageViewModel>(CurrentContact);
        await NavigationHelper.NavigateAsync<IAddEditContactPageViewModel>(Navigation, false);
    }

    private async Task CallPhoneNumberAsync(string phoneNumber)
    {
        if (phoneNumber.IsBlank()) return;

        // The device opens the tel: URI with the number appended exactly as shown.
        _device.OpenUri(new Uri("tel:" + phoneNumber));
        await Task.CompletedTask;
    }

    private async Task SendEmailAsync(string email)
    {
        if (email.IsBlank()) return;

        _device.OpenUri(new Uri("mailto:" + email));
        await Task.CompletedTask;
    }

    private async Task GetDirectionsAsync()
    {
        var address = CurrentContact.Address;
        // This method does not check ShowAddress. The placemark leaves out AddressLine2.
        if (address is null) return;

        await Map.Default.OpenAsync(new Placemark
        {
            Thoroughfare = address.AddressLine1,
            Locality = address.City,
            AdminArea = address.State,
            PostalCode = address.PostalCode,
            CountryName = address.Country
        }, new MapLaunchOptions { Name = CurrentContact.DisplayName });
    }

    private async Task CopyToClipboardAsync(string textToCopy)
    {
        _clipboardHelper.CopyToClipboard(textToCopy);
        // The copied text is inserted into the translated format string for the toast message.
        await _toastHelper.DisplayAlert(string.Format(GetTranslation("CopiedToClipboardFormat"), textToCopy), ToastDuration.Short);
    }

    private async Task ShowAddressLongPressMenuAsync()
    {
        var address = CurrentContact.Address;
        if (!ShowAddress || address is null) return;

        // Blank parts are dropped. Example: "1 Main St", null, "Springfield", "IL" and "" give "1
        // Main St, Springfield, IL".
        var text = string.Join(", ", new[] { address.AddressLine1, address.AddressLine2, address.City, address.State, address.PostalCode }.Where(p => !p.IsBlank()));
        var directions = GetTranslation("Directions");
        // The result is compared with the two option labels. Any other result, such as a dismissed
        // sheet, does nothing.
        var result = await DisplayActionSheet(text, directions, CopyTranslation);

        if (result == directions)
            await GetDirectionsAsync();
        else if (result == CopyTranslation)
            await CopyToClipboardAsync(text);
    }

    private async Task ShowEmailLongPressMenuAsync(string email)
    {
        // A blank email opens no menu.
        if (email.IsBlank()) return;

        var emailTranslation = GetTranslation("Email");
        var result = await DisplayActionSheet(email, emailTranslation, CopyTranslation);

        if (result == emailTranslation)
            await SendEmailAsync(email);
        else if (result == CopyTranslation)
            await CopyToClipboardAsync(email);
    }

    private async Task ShowPhoneLongPressMenuAsync(string phoneNumber)
    {
        // A blank number opens no menu. The chosen option either dials the number or copies it.
        if (phoneNumber.IsBlank()) return;

        var call = GetTranslation("Call");
        var result = await DisplayActionSheet(phoneNumber, call, CopyTranslation);

        if (result == call)
            await CallPhoneNumberAsync(phoneNumber);
        else if (result == CopyTranslation)
            await CopyToClipboardAsync(phoneNumber);
    }
}
