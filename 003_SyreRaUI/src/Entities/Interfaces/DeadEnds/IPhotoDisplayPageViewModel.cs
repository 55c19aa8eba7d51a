/*
 * Contract for the photo display page's view model: retry command, photo URL, validation token,
 * VR-mode flag and context page.
 */
using SyreRa.Entities.Context;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface IPhotoDisplayPageViewModel
    {
        AsyncCommand Retry { get; set; }

        string PhotoUrl { get; set; }

        string ValidationToken { get; set; }

        public bool IsOnVRMode { get; set; }

        ContextPage ContextPage { get; set; }

    }
}
