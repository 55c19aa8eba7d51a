/*
 * Contact filter contract: a settable list of selectable contact types and one command fired when
 * a type is chosen.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

public interface IContactFilterPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<SelectableItemDisplayModel> ContactTypes { get; set; }

    ICommand ContactTypeSelected { get; }
}
