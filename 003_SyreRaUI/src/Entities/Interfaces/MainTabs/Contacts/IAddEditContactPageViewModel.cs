/*
 * Declares the add-or-edit contact form. It exposes name, company, email, image URL and address
 * fields, a phone number list and a contact type picker, a get-only title and commands for tapping
 * the primary email and saving the contact.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

public interface IAddEditContactPageViewModel : INavigatingViewModel
{
    AddressDisplayModel Address { get; set; }

    string? Company { get; set; }

    /// <summary>
    /// ContactTypes and PhoneNumbers are get-only collections: their contents change in place and
    /// the instances stay fixed.
    /// </summary>
    ObservableRangeCollection<SelectableItemDisplayModel> ContactTypes { get; }

    string? FirstName { get; set; }

    string? ImageUrl { get; set; }

    /// <summary>
    /// This flag is separate from PrimaryEmail, so the form can show an existing email while
    /// blocking edits. PrimaryEmailTapped gives a separate path for handling taps.
    /// </summary>
    bool IsEditingPrimaryEmailAllowed { get; set; }

    string? LastName { get; set; }

    ObservableRangeCollection<PhoneNumberDisplayModel> PhoneNumbers { get; }

    string? PrimaryEmail { get; set; }

    ICommand PrimaryEmailTapped { get; }

    string? SecondaryEmail { get; set; }

    SelectableItemDisplayModel SelectedContactType { get; set; }

    /// <summary>
    /// Get-only, so the heading is decided inside the implementation and cannot be set through
    /// binding.
    /// </summary>
    string Title { get; }

    ICommand UpdateContact { get; }
}
