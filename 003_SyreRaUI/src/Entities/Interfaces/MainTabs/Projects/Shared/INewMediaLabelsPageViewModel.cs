/*
 * Defines a photo page model that lists project photos in groups, opens and closes a photo
 * gallery, and offers navigation to attach photos.
 */
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Collections.Generic;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared
{
    public interface INewMediaLabelsPageViewModel : INavigatingViewModel
    {
        /// <summary>
        /// NavigateToAttachPhotos, ShowGalley and NavigateToAttachPhoto are settable commands, so a
        /// caller can replace them after the model is built.
        /// </summary>
        ICommand NavigateToAttachPhotos { get; set; }
        ObservableRangeCollection<GroupedImagesDisplayModel> ProjectPhotos { get; set; }
        ICommand ShowGalley { get; set; }
        ObservableRangeCollection<DefaultThreeRowDisplayModel> PhotoGallery { get; }
        ICommand CloseGalleryCommand { get; }
        ICommand NavigateToAttachPhoto { get; set; }

        IEnumerable<int> ShimmerItems { get; }
    }
}
