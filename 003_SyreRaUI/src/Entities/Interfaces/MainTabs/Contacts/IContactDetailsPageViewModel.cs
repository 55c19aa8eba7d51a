/*
 * Declares the contact detail screen. It has a get-only FullContactDisplayModel and commands to
 * call, email, get directions and edit. Long-press menu commands exist for address, email and
 * phone. A grouped display list has its own item-selected command, and there is a command to add
 * an opportunity.
 */
using System;
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

public interface IContactDetailsPageViewModel : INavigatingViewModel
{
    ICommand CallPhoneNumber { get; }

    FullContactDisplayModel CurrentContact { get; }

    ICommand GetDirections { get; }

    ICommand NavigateToEdit { get; }

    ICommand SendEmail { get; }

    bool ShowAddress { get; set; }

    /// <summary>
    /// ShowAddress and ShowDirectionsButton are separate settable flags, so the address can be
    /// shown without the directions button.
    /// </summary>
    bool ShowDirectionsButton { get; set; }

    ICommand ShowAddressLongPressMenu { get; }

    ICommand ShowEmailLongPressMenu { get; }

    ICommand ShowPhoneLongPressMenu { get; }

    /// <summary>
    /// Each group is keyed by a Tuple&lt;string, bool&gt;, so a header carries a string together
    /// with a boolean, and its items are DefaultTwoRowDisplayModel rows.
    /// </summary>
    ObservableRangeCollection<Grouping<Tuple<string, bool>, DefaultTwoRowDisplayModel>> DisplayList { get; }

    ICommand DisplayItemSelected { get; }

    ICommand NavigateToAddOpportunity { get; }
}
