/*
 * Contract for a message list loaded from a URL: a read-only URL and validation token, a settable
 * project id, and commands to go back or retry loading.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Messages
{
    public interface IMessageListPageViewModel : INavigatingViewModel
    {
        string MessageListPageUrl { get; }
        ICommand NavigateBack { get; }
        int ProjectId { get; set; }
        ICommand RetryLoadData { get; set; }
        string ValidationToken { get; }
    }
}
