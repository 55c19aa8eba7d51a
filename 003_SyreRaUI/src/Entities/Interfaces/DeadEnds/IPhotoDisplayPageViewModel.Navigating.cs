/*
 * Describes the view model for a page that shows one photo from a URL and reacts to web-view
 * events.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface IPhotoDisplayPageViewModel : INavigatingViewModel
    {
        ICommand HandleNavigation { get; }

        string PhotoUrl { get; }

        string ValidationToken { get; }

        bool IsOnVRMode { get; set; }
    }
}
