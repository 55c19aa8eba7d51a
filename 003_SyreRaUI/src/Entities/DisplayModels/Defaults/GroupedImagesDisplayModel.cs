using System.Windows.Input;
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// One label's photos on the photo labels page: the label's name, its photos, and the command a
    /// tap on them runs with the label's name.
    /// </summary>
    public class GroupedImagesDisplayModel
    {
        public GroupedImagesDisplayModel(string key, IEnumerable<DefaultThreeRowDisplayModel> photos, ICommand photosSelectedCommand)
        {
            Key = key;
            Photos = new ObservableRangeCollection<DefaultThreeRowDisplayModel>(photos);
            PhotosSelectedCommand = photosSelectedCommand;
        }

        public string Key { get; }

        public ObservableRangeCollection<DefaultThreeRowDisplayModel> Photos { get; }

        public ICommand PhotosSelectedCommand { get; }
    }
}
