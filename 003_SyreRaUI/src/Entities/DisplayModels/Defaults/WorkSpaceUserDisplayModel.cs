using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// The settings screen's current workspace row: workspace name, the user's role or name under
    /// it, the workspace's branding image and its icon.
    /// </summary>
    public class WorkSpaceUserDisplayModel : ObservableObject
    {
        public string PrimaryText { get; set; }
        public string SecondaryText { get; set; }
        public string BrandingImageSource { get; set; }
        public string IconImageSource { get; set; }
    }
}
