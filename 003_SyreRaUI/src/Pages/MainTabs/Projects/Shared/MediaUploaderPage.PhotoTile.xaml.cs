/*
 * When the page loads, it waits 400 ms and then opens the camera, a document picker or an image
 * picker, chosen by the view model's current media type. On cleanup it detaches the media's root
 * and restarts that root's hub connections in the background.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using SyreRa.Core.Managers.Interfaces;
using SyreRa.Core.Managers.Interfaces.Projects;
using SyreRa.Core.Managers.Interfaces.Projects.Shared;
using SyreRa.Core.Managers.Interfaces.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Pages.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

public partial class MediaUploaderPage : BaseAppPage<IMediaUploaderPageViewModel>
{
    public MediaUploaderPage(IMediaUploaderPageViewModel vm, IMediaManager mediaManager, 
        IAlertManager alertManager)
        : base(vm, mediaManager, alertManager)
    {
        InitializeComponent();
        // The picker is opened from Loaded rather than here, so it only starts once the page is
        // shown.
        Loaded += MediaUploaderPage_Loaded;
    }

    private async void MediaUploaderPage_Loaded(object sender, EventArgs e)
    {
        switch (BindingContext.CurrentMediaType)
        {
            case SelectPhotoPage.SelectPhotoPageMediaTypes.AddPhoto:
                await Task.Delay(400);
                await ShowCamera();
                break;
            case SelectPhotoPage.SelectPhotoPageMediaTypes.AddPdfSource:
                await Task.Delay(400);
                await ChooseDocument();
                break;
            case SelectPhotoPage.SelectPhotoPageMediaTypes.AddImageSource:
                await Task.Delay(400);
                await ChooseImage();
                break;
            default:
                // Any other media type opens nothing. Debug.Fail only acts in debug builds.
                Debug.Fail($"This page has not been programmed for customiaztions with type {BindingContext.CurrentMediaType}.");
                break;
        }
    }

    #region Override Methods

    public override void CleanUp()
    {
        // The root is read before it is cleared so the background restart still has it.
        var root = BindingContext.Media.Root;
        BindingContext.Media.Root = null;
        // Discarded task: CleanUp returns without waiting.
        _ = Task.Run(async () => await root.RestartHubConnectionsInBackground(false));
    }

    #endregion
}
