/*
 * Describes a paged photo list view model: the photos shown, a title, and commands for selecting a
 * photo, attaching photos and loading more.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Photos
{
    public interface INewPhotosListPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<DefaultThreeRowDisplayModel> ProjectPhotos { get; }

        string Title { get; }

        public ICommand PhotoSelected { get; }

        public ICommand NavigateToAttachPhotos { get; }

        public ICommand LoadMore { get; }
    }
}
