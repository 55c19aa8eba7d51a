using SyreRa.Core.Initializers;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;

namespace SyreRa.UI.Pages.MainTabs.TimeClock.Views;

/// <summary>
/// The time clock's Clock tab: timers, the project, activity and entry type to clock in with,
/// clock-out notes, and the clock in, clock out and switch buttons.
/// </summary>
public partial class NewTimeClock : TemplatedContentView, IBaseAppView<INewTimeClockViewModel>
{
    public NewTimeClock()
    {
        InitializeComponent();
        SetModel(Model);

        Model.Navigation = Navigation;
    }

    public ICommand AppearingCommand { get; set; }
    public ICommand DisappearingCommand { get; set; }

    public INewTimeClockViewModel Model => CoreInitializer.Container.GetService<INewTimeClockViewModel>()!;

    public void DisposePage()
    {
    }

    object IBaseAppView.Model => Model;
}
