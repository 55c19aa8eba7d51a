/*
 * Topic-picker contract for moving a comment: a get-only observable list of ItemType entries and
 * one command to open more conversations.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;

public interface IMoveCommentTopicPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<ItemType> MenuItems { get; }

    ICommand NavigateToMoreConversations { get; }
}
