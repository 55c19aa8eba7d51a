/*
 * Read-only dashboard page contract: a token string, a URL string, neither declared nullable, and
 * one navigation command.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.CeoDashboard;

public interface ICeoDashboardPageViewModel : INavigatingViewModel
{
    string ValidationToken { get; }

    string CeoDashboardUrl { get; }

    ICommand HandleNavigation { get; }
}
