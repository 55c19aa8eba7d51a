/*
 * Declares the visibility settings page for a single comment. It has toggles for client and
 * partner visibility and a ConversationVisibilitySettings object. It also holds the selected
 * comment, a list of chosen partners, header and move-button flags and a user date format.
 * Commands lead to moving the comment, updating partners and flipping each visibility toggle.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

public interface ICommentVisibilityPageViewModel : INavigatingViewModel
{
    bool IsPageHeaderVisible { get; set; }

    bool IsMoveCommentButtonVisible { get; set; }

    bool IsPartnerListPopulated { get; set; }

    bool IsUpdatePartnerVisible { get; set; }

    /// <summary>
    /// These booleans sit beside VisibilitySettings, so an implementation has two places holding
    /// visibility state and must keep them consistent.
    /// </summary>
    bool ClientMessageVisibility { get; set; }

    bool PartnerMessageVisibility { get; set; }

    ConversationVisibilitySettings VisibilitySettings { get; set; }

    /// <summary>
    /// Nullable, so the page has to handle the case where no comment has been chosen.
    /// </summary>
    Comment? SelectedComment { get; set; }

    /// <summary>
    /// A plain List of UserInfo, so additions or removals do not notify bindings unless the
    /// property is reassigned.
    /// </summary>
    List<UserInfo> SelectedPartners { get; set; }

    ICommand NavigateToMoveComment { get; }

    ICommand NavigateToUpdatePartners { get; }

    ICommand ToggleClientVisibility { get; }

    ICommand TogglePartnerVisibility { get; }

    /// <summary>
    /// Get-only DateFormat value, read by the page when it shows dates.
    /// </summary>
    DateFormat UserDateFormat { get; }
}
