/*
 * Defines a model that holds media attachments in three lists: files, photos, and both together.
 * It offers commands to handle a selected attachment, remove or attach media, and open the file or
 * photo uploader pages.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Shared
{
    public interface IMediaAttachmentsHandlerViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> FileAttachmentDisplayList { get; }
        ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> PhotoAttachmentDisplayList { get; }
        ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> FileAndPhotoAttachmentDisplayList { get; }
        ICommand HandleMediaAttachmentSelected { get; }
        ICommand RemoveMedia { get; }
        ICommand NavigateToFileUploaderPage { get; }
        ICommand NavigateToPhotoUploaderPage { get; }
        ICommand AttachFiles { get; }
    }
}
