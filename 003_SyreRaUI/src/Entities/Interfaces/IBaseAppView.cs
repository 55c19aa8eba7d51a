/*
 * Page contract with appearing and disappearing commands, a Model object and DisposePage. The
 * generic form uses new to re-type Model as its INavigatingViewModel class.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces
{
    public interface IBaseAppView
    {
		ICommand AppearingCommand { get; set; }

		ICommand DisappearingCommand { get; set; }

		object Model { get; }

		void DisposePage();
	}

    public interface IBaseAppView<T> : IBaseAppView where T : class, INavigatingViewModel
    {
        new T Model { get; }
    }
}
