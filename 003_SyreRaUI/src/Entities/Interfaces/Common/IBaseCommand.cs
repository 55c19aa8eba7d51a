/*
 * An ICommand whose owner can raise CanExecuteChanged on demand.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Common
{
    public interface IBaseCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
