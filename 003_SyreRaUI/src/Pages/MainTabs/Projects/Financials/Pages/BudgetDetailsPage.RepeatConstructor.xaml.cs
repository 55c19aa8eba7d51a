/*
 * Parameterless constructor for the budget details page; it only builds the page's XAML-defined
 * controls.
 */
using CommunityToolkit.Maui.Alerts;
using SyreRa.Components.DataEntry;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using Syncfusion.Maui.TabView;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

public partial class BudgetDetailsPage : BaseAppPage<IBudgetDetailsPageViewModel>
{
    public BudgetDetailsPage()
    {
        // Creates the XAML-declared elements, so it must run before any named control is used.
        InitializeComponent();
    }
}
