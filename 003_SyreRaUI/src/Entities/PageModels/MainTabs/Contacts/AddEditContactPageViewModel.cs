/*
 * Drives the add/edit contact form. ReceiveData must run before Load or any text property is read:
 * it keeps the incoming contact as the original, edits a clone, and builds the contact-type list.
 * Load pads the phone list with blank placeholders and decides whether the primary email may be
 * edited. UpdateContact validates the clone, drops blank phones, and sends both versions to the
 * contacts service. It then pushes the result to the shared contact helper and the details page,
 * and navigates away.
 */
using System.Text.RegularExpressions;
using System.Windows.Input;
using AutoMapper;
using CommunityToolkit.Maui.Core;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.DataTransfer;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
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

public sealed class AddEditContactPageViewModel : NavigatingViewModel, IAddEditContactPageViewModel
{
    #region Instance Variables

    /// <summary>
    /// Shared current-contact state; ClearModelData resets it and UpdateContactAsync writes the
    /// saved contact back into it.
    /// </summary>
    private readonly ICurrentContactHelper _contactHelper;
    private readonly IContactsService _contactsService;
    private readonly IToastHelper _toastHelper;
    private readonly IMapper _mapper;

    private AddressDisplayModel _address;
    private bool _isNewContact;
    private bool _isEditingPrimaryEmailAllowed;

    /// <summary>
    /// The contact as received, left untouched so the service gets both before and after versions;
    /// its IsCoConUser flag decides the primary-email lock and the stricter validation.
    /// </summary>
    private FullContactDisplayModel _originalContact;
    /// <summary>
    /// Clone of _originalContact that every bound property reads and writes; it is null until
    /// ReceiveData runs.
    /// </summary>
    private FullContactDisplayModel _updatedContact;

    public ObservableRangeCollection<SelectableItemDisplayModel> ContactTypes { get; set; } = [];

    #endregion

    #region Constructor and initialization

    public AddEditContactPageViewModel(IContactsService contactsService,
                                       ICurrentContactHelper contactHelper,
                                       IToastHelper toastHelper,
                                       IAnalyticsService analyticsService,
                                       IMessageDialogService dialogService,
                                       IUserDataHelper userDataHelper,
                                       INavigationHelper navigationHelper,
                                       IMapper mapper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _contactsService = contactsService;
        _contactHelper = contactHelper;
        _toastHelper = toastHelper;
        _mapper = mapper;

        Load = BaseCommand.FromTask(LoadInitialDataAsync);

        PhoneNumbers = [];

        UpdateContact = BaseCommand.FromTask(UpdateContactAsync);
        PrimaryEmailTapped = BaseCommand.FromTask(HandlePrimaryEmailTappedAsync);
    }

    public override object TransferredData
    {
        set
        {
            // Only a boxed true selects add mode; false, null or any other object means edit.
            _isNewContact = value is true;
            Title = _isNewContact ? GetTranslation("AddContact") : GetTranslation("EditContact");
        }
    }

    public AddressDisplayModel Address
    {
        get => _address;
        set => SetProperty(ref _address, value);
    }

    public string Company
    {
        get => _updatedContact.Company;
        set
        {
            _updatedContact.Company = value;
            OnPropertyChanged();
        }
    }

    public string FirstName
    {
        get => _updatedContact.FirstName;
        set
        {
            _updatedContact.FirstName = value;
            OnPropertyChanged();
        }
    }

    public string ImageUrl
    {
        // The first read with no image stores the camera placeholder into the contact itself, so
        // that name is what gets mapped and saved unless replaced.
        get => _updatedContact.ImageUrl ?? (_updatedContact.ImageUrl = "ic_camera.png");
        set
        {
            _updatedContact.ImageUrl = value;
            OnPropertyChanged();
        }
    }

    public bool IsEditingPrimaryEmailAllowed
    {
        get => _isEditingPrimaryEmailAllowed;
        set => SetProperty(ref _isEditingPrimaryEmailAllowed, value);
    }

    public string LastName
    {
        get => _updatedContact.LastName;
        set
        {
            _updatedContact.LastName = value;
            OnPropertyChanged();
        }
    }

    public ObservableRangeCollection<PhoneNumberDisplayModel> PhoneNumbers { get; set; }

    public string PrimaryEmail
    {
        get => _updatedContact.PrimaryEmail;
        set
        {
            _updatedContact.PrimaryEmail = value;
            OnPropertyChanged();
        }
    }

    public ICommand PrimaryEmailTapped { get; }

    public string SecondaryEmail
    {
        get => _updatedContact.SecondaryEmail;
        set
        {
            _updatedContact.SecondaryEmail = value;
            OnPropertyChanged();
        }
    }

    public SelectableItemDisplayModel SelectedContactType
    {
        // Returns null when no listed type has the contact's id, for example after the id was
        // reset to -1.
        get => ContactTypes.FirstOrDefault(c => c.TypeId == _updatedContact.ContactTypeId);
        set
        {
            // Any type id of zero or below clears the selection to id -1 and an empty name instead
            // of storing it.
            if(value.TypeId > 0)
            {
                _updatedContact.ContactTypeId = value.TypeId;
                _updatedContact.ContactTypeName = value.Description;
            }
            else
            {
                _updatedContact.ContactTypeId = -1;
                _updatedContact.ContactTypeName = string.Empty;
            }

            // The change is raised only when the stored id matches a listed type; clearing to -1
            // normally matches nothing, so no notification is sent.
            if(SelectedContactType is not null)
                OnPropertyChanged();
        }
    }

    public ICommand UpdateContact { get; }

    #endregion

    #region Protected Methods

    protected override Task ClearModelData()
    {
        // Drops the shared contact, its type list and its filter so the next page opened starts
        // without this form's data.
        _contactHelper.CurrentContact = null;
        _contactHelper.AvailableContactTypes.Clear();
        _contactHelper.CurrentFilterType = null;

        return Task.CompletedTask;
    }
    #endregion

    #region Private Methods

    private static PhoneNumberDisplayModel GetEmptyMobilePhone()
    {
        return new PhoneNumberDisplayModel
        {
            Extension = string.Empty,
            PhoneId = -1,
            PhoneNumber = string.Empty,
            PhoneTypeId = 1,
            PhoneTypeText = "Mobile"
        };
    }

    private static PhoneNumberDisplayModel GetEmptyWorkPhone()
    {
        return new PhoneNumberDisplayModel
        {
            Extension = string.Empty,
            PhoneId = -1,
            PhoneNumber = string.Empty,
            PhoneTypeId = 2,
            PhoneTypeText = "Work"
        };
    }

    private static bool IsValidEmail(string e)
    {
        // A blank address counts as valid here because required-email rules are checked separately
        // in ValidateUIAsync; otherwise the whole string must match, ignoring case.
        return e.IsBlank() || Regex.IsMatch(e, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
    }

    private async Task DisplayValidationErrorMessage(ValidationErrorModel model)
    {
        await DisplayMessage(model.Title, model.Content);
    }
    private async Task HandlePrimaryEmailTappedAsync()
    {
        // The toast appears only for contacts whose primary email is locked.
        if(IsEditingPrimaryEmailAllowed)
            return;

        await _toastHelper.DisplayAlert("Oops! This contact is a SyreRa User. Please go to the desktop app to change primary email.", ToastDuration.Long);
    }

    private async Task LoadInitialDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;

        try
        {
            // Padding works on the list the contact returns; with no contact, a fresh empty list
            // is used.
            var numbers = _updatedContact?.PhoneNumbers ?? [];

            // Always leaves a work and a mobile slot. Empty gives [work, mobile]. A single mobile
            // (type 1) gets a blank work slot inserted before it, and any other single number gets
            // a blank mobile appended. With two to nineteen numbers and no mobile, a blank mobile
            // is appended. Placeholders have PhoneId -1 and blank numbers, so UpdateContactAsync
            // discards unused ones.
            if(numbers.IsEmpty())
            {
                numbers.AddRange([GetEmptyWorkPhone(), GetEmptyMobilePhone()]);
            }
            else if(numbers.Count < 2)
            {
                if(numbers.First().PhoneTypeId == 1)
                    numbers.Insert(0, GetEmptyWorkPhone());
                else
                    numbers.Add(GetEmptyMobilePhone());
            }
            else if(numbers.All(n => n.PhoneTypeId != 1) && numbers.Count < 20)
                numbers.Add(GetEmptyMobilePhone());

            // A contact with no address gets an empty new one (id -1), as a new contact does.
            if (_updatedContact is { Address: null })
                _updatedContact.Address = new AddressDisplayModel { AddressId = -1 };
            Address = _updatedContact?.Address;
            PhoneNumbers.ReplaceRange(numbers);

            // Contacts flagged IsCoConUser keep their primary email read-only;
            // HandlePrimaryEmailTappedAsync explains why.
            IsEditingPrimaryEmailAllowed = !_originalContact.IsCoConUser;

            ShowErrorScreen = false;
            LoadCompleted = true;
        }
        catch(Exception ex)
        {
            ErrorHappened(ex);
        }
        finally
        {
            IsBusy = false;
        }

        await Task.CompletedTask;
    }

    private async Task UpdateContactAsync()
    {
        IsBusy = true;

        try
        {
            var validationModel = await ValidateUIAsync();
            if(validationModel is not null)
            {
                // Busy is cleared before the dialog so the form is not shown as working while the
                // message waits.
                IsBusy = false;
                await DisplayValidationErrorMessage(validationModel);
                return;
            }

            // Blank phone numbers, including untouched placeholders from LoadInitialDataAsync, are
            // removed from the contact before it is mapped and saved.
            var numbers = _updatedContact.PhoneNumbers.Where(p => !p.PhoneNumber.IsBlank()).ToList();
            _updatedContact.PhoneNumbers.Clear();
            _updatedContact.PhoneNumbers.AddRange(numbers);
            OnPropertyChanged(nameof(PhoneNumbers));

            var originalContact = _mapper.Map<FullContact>(_originalContact);
            var updatedContact = _mapper.Map<FullContact>(_updatedContact);

            // The service gets both the original and the edited version.
            var result = await _contactsService.UpdateContact(originalContact, updatedContact);

            if(result.ValidationError)
            {
                var validationError = new ValidationErrorModel
                {
                    Title = GetTranslation("Default_Error_Title"),
                    Content = GetTranslation("UpdateContactError")
                };
                await DisplayValidationErrorMessage(validationError);
                return;
            }

            // An ItemId other than -1 becomes the contact's id, which gives a newly added contact
            // its id before it is passed on.
            if(result.ItemId != -1)
                _updatedContact.ContactId = result.ItemId;

            _updatedContact.DetailsHaveBeenSet = true;

            _contactHelper.UpdateCurrent(_mapper.Map<FullContact>(_updatedContact));
            _contactHelper.HasBeenUpdatedByAddEdit = true;

            NavigationHelper.SendDataToModel<IAddEditContactPageViewModel, IContactDetailsPageViewModel>(_updatedContact, ParentPageKey.Contacts);
            // A new contact replaces this page with its details page, while an edit simply returns
            // to the page beneath.
            if(_isNewContact)
                await NavigationHelper.NavigateAndRemovePreviousAsync<IContactDetailsPageViewModel>(Navigation, ParentPageKey.Contacts);
            else
                await NavigationHelper.PopAsync(Navigation);
        }
        catch(Exception ex)
        {
            ErrorHappened(ex);
            // Turns the error screen back off after ErrorHappened so the form stays usable and
            // only the dialog below reports the failure.
            ShowErrorScreen = false;

            var validationError = new ValidationErrorModel
            {
                Title = "Error",
                Content = "There was a problem updating the contact. Please try again later."
            };
            await DisplayValidationErrorMessage(validationError);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Returns the first failed rule or null when all pass. Email format is checked first, then the
    /// IsCoConUser rules (primary email required, both names required), then at least one name for
    /// everyone. Example: an IsCoConUser contact with only a first name fails on names, while any
    /// other contact with only a first name passes.
    /// </summary>
    private async Task<ValidationErrorModel> ValidateUIAsync()
    {
        var validationModel = new ValidationErrorModel { Title = GetTranslation("Oops_Error_Title") };

        if(!IsValidEmail(PrimaryEmail) || !IsValidEmail(SecondaryEmail))
        {
            validationModel.Content = GetTranslation("Error_Content_Invalid_Email");
            return validationModel;
        }

        if(_originalContact.IsCoConUser)
        {
            if(PrimaryEmail.IsBlank())
            {
                validationModel.Content = GetTranslation("Error_Content_Require_Email");
                return validationModel;
            }

            if(FirstName.IsBlank() || LastName.IsBlank())
            {
                validationModel.Content = GetTranslation("Error_Content_Require_First_And_Last_Name");
                return validationModel;
            }
        }

        if(FirstName.IsBlank() && LastName.IsBlank())
        {
            validationModel.Content = GetTranslation("Error_Content_Require_First_Or_Last_Name");
            return validationModel;
        }

        await Task.CompletedTask;
        return null;
    }

    private void InitializeContactTypes()
    {
        // Entries with id -9999 are never offered; with nothing left the list is emptied and the
        // selection is left untouched.
        var availableTypes = _contactHelper.AvailableContactTypes.Where(c => c.ItemId != -9999).ToList();

        if(!availableTypes.Any())
        {
            ContactTypes.Clear();
            return;
        }

        // Adds a None choice (id -8888) once, so repeated calls do not duplicate it.
        if(availableTypes.All(i => i.ItemId != -8888))
        {
            availableTypes.Add(new() { ItemId = -8888, ItemText = "None" });
        }

        // Rebuilds the list, ordered by id, only when some available id is not already shown; an
        // unchanged set keeps the existing items and their bindings.
        if(availableTypes.Any(t => ContactTypes.All(ct => ct.TypeId != t.ItemId)))
            ContactTypes.ReplaceRange(availableTypes.OrderBy(i => i.ItemId)
                                                    .Select(o => o.ConvertToDisplayModel(_mapper)));

        // Choosing None is stored on the contact as no type: id -1 and an empty name.
        if(SelectedContactType?.TypeId == -8888)
        {
            _updatedContact.ContactTypeId = -1;
            _updatedContact.ContactTypeName = string.Empty;
        }
    }

    #endregion

    #region NavigatingViewModel Overrides

    public override void ReceiveData<T>(object dataToReceive)
    {
        if(dataToReceive is not FullContactDisplayModel model)
            return;

        _originalContact = model;
        // Edits go to a clone so _originalContact stays as received for the update call.
        _updatedContact = _originalContact.Clone();
        InitializeContactTypes();
    }

    #endregion

    #region IAddEditContactPageViewModel Properties

    string IAddEditContactPageViewModel.Title => Title;

    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
