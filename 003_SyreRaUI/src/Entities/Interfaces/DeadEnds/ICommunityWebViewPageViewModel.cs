/*
 * View model for a web page: a URL, a validation token, a settable title and close-button text,
 * and a command that pops the read-only page.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.Interfaces.DeadEnds
{
    public interface ICommunityWebViewPageViewModel: INavigatingViewModel
    {
        string CommunityPageUrl { get; }
        string ValidationToken { get; set; }
        string PageTitle { get; set; }
        string CloseButtonText { get; set; }
        ICommand PopReadOnlyWebViewPage { get; }
    }
}
