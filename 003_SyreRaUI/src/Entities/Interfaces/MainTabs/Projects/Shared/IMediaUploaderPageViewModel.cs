/*
 * Defines the media uploader page model. It holds the attached files, a description and the chosen
 * labels. It offers commands to add or remove media, open the label picker and upload, along with
 * a set of share-setting flags for clients and partners.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Collections.Generic;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared
{
    public interface IMediaUploaderPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string MediaButtonText { get; set; }
        List<FileAttachment> MediaDisplayList { get; set; }
        ICommand RemoveMedia { get; }
        ICommand AddMedia { get; }
        ICommand AddLabels { get; }
        string MediaDescription { get; set; }
        /// <summary>
        /// Each audience has three flags (visible, enabled and not available), and one more flag
        /// covers both audiences; the interface does not tie these flags to one another.
        /// </summary>
        bool IsShareSettingsVisibleToClient { get; set; }
        bool IsShareSettingsEnabledToClient { get; set; }
        bool IsShareSettingsNotAvailableToClient { get; set; }
        bool IsShareSettingsVisibleToPartner { get; set; }
        bool IsShareSettingsEnabledToPartner { get; set; }
        bool IsShareSettingsNotAvailableToPartner { get; set; }
        bool IsShareSettingsAvailableToClientAndPartner { get; set; }
        ObservableRangeCollection<SelectableItemDisplayModel> SelectedLabels { get; set; }
        ICommand UploadMedia { get; }
    }
}
