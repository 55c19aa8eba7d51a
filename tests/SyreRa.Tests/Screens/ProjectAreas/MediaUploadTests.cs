/*
 * Exercises the media uploader view model with the real FilesService and
 * ProjectClientServiceRepository over the session's HTTP client, while the picker, camera, dialogs
 * and navigation are recording fakes. Each test loads the page, adds media through the faked
 * picker or camera, uploads, and watches FilesUploadSuccessfullCallback in the transfer data,
 * which fills a local list only when the upload is handed on. Load, AddMedia and UploadMedia must
 * run in that order, each awaited by polling a flag for at most 10000 ms. The photo test also
 * creates the labels screen's view model and passes data between the two screens the way
 * navigation would.
 */
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.Projects;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Platform;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The media uploader with the app's own files service against the server stand-in: a picked file
/// is listed, uploaded, handed to the screen that asked for it, and served back by the server.
/// </summary>
[Collection("CoreInitializer.Container")]
public class MediaUploadTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task APickedFileIsUploadedAndListed()
    {
        // The bytes are kept so that what the server later serves from the returned URL can be
        // compared with what was picked.
        var content = Encoding.UTF8.GetBytes("%PDF kitchen plan");
        // FileData's last argument is a factory, so each call to it opens a fresh stream over the
        // same bytes.
        var media = Fake<IMediaService>.Create().Returns(nameof(IMediaService.PickFilesAsync),
            Task.FromResult(new List<FileData> { new("/picked/plan.pdf", "plan.pdf", ".pdf", () => new MemoryStream(content)) }));
        // Stays null until the success callback runs, so null afterwards means nothing was handed
        // to the screen that asked.
        List<FileAttachment> uploaded = null;
        var model = new MediaUploaderPageViewModel(new FilesService(_session.Http), Fake<ICustomAlertHelper>.Create().Object, Fake<IValidationHelper>.Create().Object,
            new ProjectClientServiceRepository(new ProjectClientService(_session.Http), _session.UserData), media.Object, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object)
        {
            // Files is the media type here, and only PickFilesAsync is stubbed on the media fake.
            TransferredData = new MediaUploaderDataTransfer
            {
                SelectedMediaType = MediaType.Files, ProjectId = 101,
                FilesUploadSuccessfullCallback = files => { uploaded = files; return Task.CompletedTask; }
            }
        };
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        model.AddMedia.Execute(null);
        // The picked file appears in MediaDisplayList asynchronously after AddMedia, so the test
        // waits for it before checking the name.
        for (var waited = 0; !model.MediaDisplayList.Any() && waited < 10000; waited += 20)
            await Task.Delay(20);
        Assert.Equal(["plan.pdf"], model.MediaDisplayList.Select(f => f.FileAttachmentName));

        model.UploadMedia.Execute(null);
        for (var waited = 0; uploaded is null && waited < 10000; waited += 20)
            await Task.Delay(20);

        var file = Assert.Single(uploaded);
        Assert.Equal("plan.pdf", file.FileAttachmentName);
        // A separate HttpClient downloads the attachment URL; equal bytes show the server stored
        // exactly the picked content.
        Assert.Equal(content, await new HttpClient().GetByteArrayAsync(file.FileAttachmentUrl));
    }

    /// <summary>
    /// An upload the server refuses with no file stored shows the error and hands nothing on: the
    /// page stays open for another try.
    /// </summary>
    [Fact]
    public async Task AnUploadTheServerRefusesShowsTheErrorAndStaysOpen()
    {
        // The picked file's stream is empty, so the upload carries zero bytes.
        var media = Fake<IMediaService>.Create().Returns(nameof(IMediaService.PickFilesAsync),
            Task.FromResult(new List<FileData> { new("/picked/empty.pdf", "empty.pdf", ".pdf", () => new MemoryStream()) }));
        var dialog = Fake<IMessageDialogService>.Create();
        var navigation = Fake<INavigationHelper>.Create();
        List<FileAttachment> uploaded = null;
        var model = new MediaUploaderPageViewModel(new FilesService(_session.Http), Fake<ICustomAlertHelper>.Create().Object, Fake<IValidationHelper>.Create().Object,
            new ProjectClientServiceRepository(new ProjectClientService(_session.Http), _session.UserData), media.Object, _session.Analytics,
            dialog.Object, _session.UserData, navigation.Object)
        {
            TransferredData = new MediaUploaderDataTransfer
            {
                SelectedMediaType = MediaType.Files, ProjectId = 101,
                FilesUploadSuccessfullCallback = files => { uploaded = files; return Task.CompletedTask; }
            }
        };
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
        model.AddMedia.Execute(null);
        for (var waited = 0; !model.MediaDisplayList.Any() && waited < 10000; waited += 20)
            await Task.Delay(20);

        model.UploadMedia.Execute(null);
        // Stops at whichever comes first, an error dialog or the callback, so the assertions below
        // can tell which one happened.
        for (var waited = 0; !dialog.Calls.Any(c => c.Name == nameof(IMessageDialogService.ShowMessage)) && uploaded is null && waited < 10000; waited += 20)
            await Task.Delay(20);

        Assert.Null(uploaded);
        var shown = Assert.Single(dialog.Calls, c => c.Name == nameof(IMessageDialogService.ShowMessage));
        // The dialog's first argument is the translated default error title, which marks the
        // failure path.
        Assert.Equal(NavigatingViewModel.GetTranslation("Default_Error_Title"), shown.Args[0]);
        // With no PopAsync recorded, the uploader has not closed itself.
        Assert.DoesNotContain(navigation.Calls, c => c.Name == nameof(INavigationHelper.PopAsync));
    }

    [Fact]
    public async Task ATakenPhotoIsLabelledOnTheLabelsScreenAndUploaded()
    {
        // Four bytes that the faked camera returns as the photo.
        var photo = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        var media = Fake<IMediaService>.Create().Returns(nameof(IMediaService.TakePhotoAsync), Task.FromResult(photo));
        // The action sheet answers with the translated "TakePicture" option, so AddMedia later
        // goes to the camera, which is stubbed through TakePhotoAsync.
        var dialog = Fake<IMessageDialogService>.Create().Returns(nameof(IMessageDialogService.DisplayActionSheet),
            Task.FromResult(NavigatingViewModel.GetTranslation("TakePicture")));
        var navigation = Fake<INavigationHelper>.Create();
        List<FileAttachment> uploaded = null;
        var uploader = new MediaUploaderPageViewModel(new FilesService(_session.Http), Fake<ICustomAlertHelper>.Create().Object, Fake<IValidationHelper>.Create().Object,
            new ProjectClientServiceRepository(new ProjectClientService(_session.Http), _session.UserData), media.Object, _session.Analytics,
            dialog.Object, _session.UserData, navigation.Object)
        {
            TransferredData = new MediaUploaderDataTransfer
            {
                SelectedMediaType = MediaType.Image, ProjectId = 101,
                FilesUploadSuccessfullCallback = files => { uploaded = files; return Task.CompletedTask; }
            }
        };
        uploader.Load.Execute(null);
        for (var waited = 0; !uploader.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // AddLabels only records a NavigateAsync call on the fake; the labels view model is built
        // here and given that call's second argument as its transfer data.
        uploader.AddLabels.Execute(null);
        var labelsNavigation = Fake<INavigationHelper>.Create();
        var labels = new MediaLabelsPageViewModel(_session.Analytics, dialog.Object, _session.UserData, labelsNavigation.Object)
        {
            TransferredData = navigation.Calls.Single(c => c.Name == nameof(INavigationHelper.NavigateAsync)).Args[1]
        };
        labels.Load.Execute(null);
        for (var waited = 0; !labels.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
        // The label list is grouped, so it is flattened to find the single "Before" entry.
        labels.LabelSelected.Execute(labels.MediaLabelDisplayList.SelectMany(g => g).Single(l => l.Description == "Before"));
        labels.PopToMediaUploader.Execute(null);
        // PopToMediaUploader records SendDataToModel on the labels screen's navigation fake; its
        // first argument is handed to the uploader by hand, as navigation would.
        uploader.ReceiveData<IMediaLabelsPageViewModel>(labelsNavigation.Calls.Single(c => c.Name == nameof(INavigationHelper.SendDataToModel)).Args[0]);
        Assert.Equal(["Before"], uploader.SelectedLabels.Select(l => l.Description));

        uploader.AddMedia.Execute(null);
        for (var waited = 0; !uploader.MediaDisplayList.Any() && waited < 10000; waited += 20)
            await Task.Delay(20);
        uploader.UploadMedia.Execute(null);
        for (var waited = 0; uploaded is null && waited < 10000; waited += 20)
            await Task.Delay(20);

        // The only uploaded attachment must be marked as a photo, which follows from the camera
        // path and the Image media type.
        Assert.True(Assert.Single(uploaded).IsPhoto);
    }
}
