/*
 * Hosts the project financials budget view, takes its view model from the app's service container
 * and gives that model the view's Navigation.
 */
using SyreRa.Core.Initializers;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Views;

public partial class ProjectFinancialsBudget : TemplatedContentView, IBaseAppView<IProjectFinancialsBudgetViewModel>
{
    public ProjectFinancialsBudget()
    {
        InitializeComponent();
        SetModel(Model);
        Model.Navigation = Navigation;
    }

    #region Commands
    public ICommand AppearingCommand { get; set; }
    public ICommand DisappearingCommand { get; set; }
    #endregion

    #region Models
    /// <summary>
    /// Not cached: each read calls GetService again, so the container's registration decides
    /// whether every read returns one shared view model.
    /// </summary>
    public IProjectFinancialsBudgetViewModel Model => CoreInitializer.Container.GetService<IProjectFinancialsBudgetViewModel>();

    /// <summary>
    /// Gives code that holds only the non-generic IBaseAppView the same model.
    /// </summary>
    object IBaseAppView.Model => Model;
    #endregion

    #region Functions
    public void DisposePage()
    {

    }
    #endregion
}
