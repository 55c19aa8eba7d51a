/*
 * Web page view model adding a URL, project id, validation token, and commands for navigation
 * handling and retrying a load.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces
{
    public interface IWebPageViewModel : INavigatingViewModel
    {
        ICommand HandleNavigation { get; }
        ICommand RetryLoadData { get; }
        string Url { get; }
        int ProjectId { get; set; }
        string ValidationToken { get; }
	}
}
