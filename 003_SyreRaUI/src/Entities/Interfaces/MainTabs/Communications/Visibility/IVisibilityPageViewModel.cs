/*
 * Visibility page contract for a conversation rather than a single comment. It has the same client
 * and partner toggles, settings, partner list and header flags as ICommentVisibilityPageViewModel,
 * but no selected comment, move-comment members or date format.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

public interface IVisibilityPageViewModel : INavigatingViewModel
{
    bool IsPageHeaderVisible { get; set; }

    bool IsPartnerListPopulated { get; set; }

    bool IsUpdatePartnerVisible { get; set; }

    bool ClientMessageVisibility { get; set; }

    bool PartnerMessageVisibility { get; set; }

    /// <summary>
    /// Non-nullable and settable, so an implementation is expected to supply a settings object
    /// before the page reads it.
    /// </summary>
    ConversationVisibilitySettings VisibilitySettings { get; set; }

    List<UserInfo> SelectedPartners { get; set; }

    ICommand NavigateToUpdatePartners { get; }

    ICommand ToggleClientVisibility { get; }

    ICommand TogglePartnerVisibility { get; }
}
