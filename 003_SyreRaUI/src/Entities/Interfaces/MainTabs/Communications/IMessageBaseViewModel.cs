/*
 * Holds the state shared by every message-composing page. It includes the message text, attached
 * images, the comment type and the current user type. Client and partner visibility flags, a
 * send-to-all-bidders toggle and send, image and visibility commands are part of it too. A mention
 * subsystem keeps the source users, the matched selectable users, an in-progress flag and the text
 * position where the mention began.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.DisplayModels.Communications;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

/// <summary>
/// Inherited by IConversationThreadPageViewModel and IComposeNewMessagePageViewModel, so both
/// expose the same composing members.
/// </summary>
public interface IMessageBaseViewModel : INavigatingViewModel
{
    ICommand AddImage { get; }

    CommentType CType { get; set; }

    UserType CurrentUserType { get; }

    bool IsNewMessageVisibleToClient { get; set; }

    bool IsNewMessageVisibleToPartner { get; set; }

    /// <summary>
    /// Get-only, so validity is computed by the implementation and cannot be set directly from a
    /// binding.
    /// </summary>
    bool IsMessageValid { get; }

    string? MessageText { get; set; }

    /// <summary>
    /// A plain List raises no collection-change events by itself, so the UI only sees image changes
    /// when the property is reassigned and change notification is raised.
    /// </summary>
    List<ImageItemDisplayModel> Images { get; set; }

    bool IsSendingNewMessage { get; set; }

    ICommand RemoveImage { get; }

    ICommand SendNewMessage { get; }

    /// <summary>
    /// SendToAllBidders is settable directly and also has ToggleSendToAllBidders, so both a two-way
    /// binding and a command can change it.
    /// </summary>
    bool SendToAllBidders { get; set; }

    ICommand ToggleSendToAllBidders { get; }

    ICommand NavigateToVisibilityPage { get; }

    /// <summary>
    /// MentionUsers holds SelectableItemDisplayModel entries for display, while InitialMentionUsers
    /// keeps the AssignableUser source list. Search and reset commands work between the two.
    /// </summary>
    ObservableRangeCollection<SelectableItemDisplayModel> MentionUsers { get; set; }

    ICommand SearchMentionUsers { get; }

    ICommand ResetMentionUsers { get; }

    ICommand MentionUserSelected { get; }

    bool IsMentioningInProgress { get; set; }

    /// <summary>
    /// An int offset into the message text. It is paired with IsMentioningInProgress to mark where
    /// the current mention started.
    /// </summary>
    int MentioningStartPosition { get; set; }

    List<AssignableUser> InitialMentionUsers { get; set; }
}
