using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

/// <summary>
/// Picks the labels of the photos being uploaded; Done hands them back to the media uploader.
/// </summary>
public partial class MediaLabelsPage : BaseAppPage<IMediaLabelsPageViewModel>
{
    public MediaLabelsPage()
    {
        InitializeComponent();
    }
}
