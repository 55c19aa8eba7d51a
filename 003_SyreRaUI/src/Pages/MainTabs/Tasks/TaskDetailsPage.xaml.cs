/*
 * Shows task details in a hosted web view and decides what the back button does. On one of five
 * fragment screens of the task's URL, back leaves the page; anywhere else, back first steps back
 * inside the web view.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace SyreRa.UI.Pages.MainTabs.Tasks;

public partial class TaskDetailsPage : BaseAppPage<ITaskDetailsPageViewModel>
{
    public TaskDetailsPage()
    {
        InitializeComponent();
    }

    public TaskDetailsPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }

    /// <summary>
    /// Method call when navigation Event is raised
    /// </summary>
    /// <param name="sender">caller object</param>
    /// <param name="args">args of which event is raised</param>
    private async void NavigateBack(object? sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        var currentUrl = WebViewControl.WebView?.CurrentUrl?.ToLowerInvariant();
        var modelUrl = Model?.Url?.ToLowerInvariant();
        // Both URLs are lowercased, so matching ignores case; if Model.Url is null, each target is
        // just the fragment, such as "#addtodo".
        var addTodoUrl = $"{modelUrl}#addtodo";
        var editScheduleUrl = $"{modelUrl}#schdetail";
        var addWarrantyUrl = $"{modelUrl}#addwarranty";
        var contactActivityUrl = $"{modelUrl}#contactactivity";
        var partnerScheduleUrl = $"{modelUrl}#partnerschdetail";
        if (currentUrl == addTodoUrl || currentUrl == addWarrantyUrl || currentUrl == contactActivityUrl || currentUrl== editScheduleUrl || currentUrl== partnerScheduleUrl)
        {
            return base.OnBackButtonPressed();
        }
        else
        {
            WebViewControl.WebView?.TryGoBack();
            // A null web view, or one not reporting a completed internal back, falls through to
            // the base handler; otherwise returning true consumes the press.
            return WebViewControl.WebView is { CompletedInternalBack: true } || base.OnBackButtonPressed();
        }
    }
}
