/*
 * View model for a page that shows a file in a web view and lets the user share it, download and
 * open it, or close the page. The full constructor stores the URL, file name, description and
 * token, and builds all three commands. Sharing and downloading hand the same URL and file name to
 * the injected services. Closing finds the current page's navigation through the dependency
 * container and pops either a pushed page or a modal page, depending on how the viewer was opened.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.DeadEnds;

public class FileDisplayWebViewPageViewModel : ObservableObject
{
    private readonly IShareFileService _shareFileService;
    private readonly IFileDownloadService _fileDownloadService;
    private string _authenticationToken;
    private readonly string _fileName;
    private string _contentDisposition;

    /// <summary>
    /// With this constructor no services are stored and the command properties stay null.
    /// </summary>
    public FileDisplayWebViewPageViewModel()
    {
    }

    public FileDisplayWebViewPageViewModel(IShareFileService shareFileService, IFileDownloadService fileDownloadService,
        string url, string fileName, string description, string validationToken, bool navigatedFromWebView = false)
    {
        _shareFileService = shareFileService;
        _fileDownloadService = fileDownloadService;
        _fileName = fileName;

        Url = url;
        Description = description;
        ValidationToken = validationToken;

        // navigatedFromWebView is captured now, so the way the page closes is fixed when the view
        // model is created.
        CloseCommand = BaseCommand.FromTask(() => CloseActionAsync(navigatedFromWebView));
        ShareFile = BaseCommand.FromTask(ShareFileAsync);
        DownloadFile = BaseCommand.FromTask(DownloadFileAsync);
    }

    public string Url { get; set; }
    public string Description { get; }

    public string ValidationToken
    {
        get => _authenticationToken;
        set => SetProperty(ref _authenticationToken, value);
    }

    public string ContentDisposition
    {
        get => _contentDisposition;
        set => SetProperty(ref _contentDisposition, value);
    }

    public ICommand CloseCommand { get; }
    public ICommand ShareFile { get; }
    public ICommand DownloadFile { get; }

    private async Task CloseActionAsync(bool navigatedFromWebView)
    {
        // Navigation is looked up when the page closes, not stored, so it comes from whichever
        // page is current at that moment; if the helper or page is missing, nothing happens.
        var navigation = CoreInitializer.Container.GetService<INavigationHelper>()?.CurrentPage?.Navigation;
        if (navigation != null)
        {
            if (navigatedFromWebView)
            {
                await navigation.PopAsync();
            }
            else
            {
                await navigation.PopModalAsync();
            }
        }
    }

    private async Task ShareFileAsync()
    {
        // Task.Run starts the service call on the thread pool, and the command still waits for it
        // to finish.
        await Task.Run(async () => await _shareFileService.ShareFileAsync(Url, _fileName));
    }

    private async Task DownloadFileAsync()
    {
        await Task.Run(async () => await _fileDownloadService.DownloadFileAndOpenItAsync(Url, _fileName));
    }
}
