/*
 * Defines a searchable label picker. Labels are grouped under string keys, one command handles a
 * picked label, and another pops back to the media uploader.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared
{
    public interface IMediaLabelsPageViewModel : ISyreRaSearchViewModel, INavigatingViewModel
    {
        ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> MediaLabelDisplayList { get; set; }
        ICommand LabelSelected { get; }
        ICommand PopToMediaUploader { get; }
    }
}
