/*
 * Compose page contract that adds an ItemType menu and a more-conversations command to all the
 * inherited message-composing members.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;

public interface IComposeNewMessagePageViewModel : IMessageBaseViewModel
{
    ObservableRangeCollection<ItemType> MenuItems { get; }

    ICommand NavigateToMoreConversations { get; }
}
