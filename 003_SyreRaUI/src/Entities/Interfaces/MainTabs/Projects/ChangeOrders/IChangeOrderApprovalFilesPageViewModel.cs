/*
 * Declares the approval file picker step for a change order. It adds a media display list, a
 * per-file selection toggle, a next toolbar text flag, a title and a command to move on to the
 * signature page.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.MainTabs.Shared;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

/// <summary>
/// Extends only the media attachments contract, not the change order base, so no change order
/// DisplayModel is part of this interface.
/// </summary>
public interface IChangeOrderApprovalFilesPageViewModel : IMediaAttachmentsHandlerViewModel
{
    /// <summary>
    /// The toggle command has a setter, so the command used to select files for approval can be
    /// replaced.
    /// </summary>
    ICommand ToggleFileSelectionForApproval { get; set; }

    ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> ApprovalsMediaDisplayList { get; set; }

    bool IsNextToolBarItemDisplayTextVisible { get; set; }

    string PageTitle { get; set; }

    ICommand NavigateToApprovalSignaturePage { get; }
}
