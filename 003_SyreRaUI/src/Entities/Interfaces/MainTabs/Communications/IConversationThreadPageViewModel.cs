/*
 * Extends the shared message-composing contract with the state of one conversation thread. That
 * state covers the loaded CommentItem list, a title, notification toolbar flags, shimmer loading
 * flags and an older-items loading flag, plus commands for reset, attachments, visibility,
 * notification toggling and back navigation.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Comments;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

/// <summary>
/// Inheriting IMessageBaseViewModel brings in the text, image, mention and send members, so a
/// thread page can both show and post comments.
/// </summary>
public interface IConversationThreadPageViewModel : IMessageBaseViewModel
{
    bool IsNotificationToolbarItemEnabled { get; set; }

    bool IsNotificationToolbarItemVisible { get; set; }

    ObservableRangeCollection<CommentItem> ConversationItems { get; set; }

    string? PageTitle { get; set; }

    ICommand ResetUI { get; }

    ICommand CommentAttachmentSelected { get; }

    ICommand NavigateToCommentVisibility { get; }

    ICommand ToggleNotification { get; }

    ICommand BackButtonCommand { get; }

    /// <summary>
    /// ShimmerCount is get-only and typed as IEnumerable&lt;int&gt;, so a bound list can iterate it
    /// but cannot add to it. IsShimmerVisible controls whether it is shown.
    /// </summary>
    IEnumerable<int> ShimmerCount { get; }

    bool IsShimmerVisible { get; set; }

    /// <summary>
    /// IsLoadingOlder is a separate flag from IsShimmerVisible, so loading earlier items can be
    /// signalled without the full shimmer state.
    /// </summary>
    bool IsLoadingOlder { get; set; }
}
