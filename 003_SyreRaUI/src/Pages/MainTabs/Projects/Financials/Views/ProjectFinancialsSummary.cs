/*
 * Code-behind for a financials summary view that takes its view model from the application's
 * service container, binds it and passes its own navigation to it.
 */
using SyreRa.Core.Initializers;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Views;

public partial class ProjectFinancialsSummary : TemplatedContentView, IBaseAppView<IProjectFinancialsSummaryViewModel>
{
    public ProjectFinancialsSummary()
    {
        this.InitializeComponent();
        // Each read of Model asks the container again, so the binding and the Navigation
        // assignment share one object only if the container returns a shared instance.
        this.SetModel(this.Model);
        this.Model.Navigation = this.Navigation;
    }

    public ICommand AppearingCommand { get; set; }

    public ICommand DisappearingCommand { get; set; }

    public IProjectFinancialsSummaryViewModel Model
    {
        get => CoreInitializer.Container.GetService<IProjectFinancialsSummaryViewModel>();
    }

    public void DisposePage()
    {
    }

    /// <summary>
    /// Serves the non-generic interface with the same container lookup.
    /// </summary>
    object IBaseAppView.Model => this.Model; 
}
