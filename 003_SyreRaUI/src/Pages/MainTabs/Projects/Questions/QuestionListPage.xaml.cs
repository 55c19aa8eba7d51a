/*
 * Page for a question list that hosts a web view; the back button first tries to step back inside
 * the web view and only falls back to normal page navigation otherwise.
 */
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Questions;
using CommunityToolkit.Maui;

namespace SyreRa.UI.Pages.MainTabs.Projects.Questions;

public partial class QuestionListPage : BaseAppPage<IQuestionListPageViewModel>
{
    public QuestionListPage()
    {
        InitializeComponent();
    }

    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }
    
    protected override bool OnBackButtonPressed()
    {
        WebViewControl.WebView.TryGoBack();
        // TryGoBack must run first so CompletedInternalBack reflects this press; when it is true
        // the press is consumed, otherwise the base page handles it.
        return WebViewControl.WebView.CompletedInternalBack || base.OnBackButtonPressed();
    }
}
