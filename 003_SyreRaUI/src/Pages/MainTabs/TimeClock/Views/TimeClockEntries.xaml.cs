/*
 * Displays the time clock entries view with a view model taken from the shared container. The
 * constructor sets the model's Navigation and swaps the control template to a loading layout while
 * the model reports busy. Tapping the page cancels the search view's search.
 */
using SyreRa.Components.Search;
using SyreRa.Core.Initializers;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces;

using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace SyreRa.UI.Pages.MainTabs.TimeClock.Views;

public partial class TimeClockEntries : TemplatedContentView, IBaseAppView<ITimeClockEntriesViewModel>
{
    public TimeClockEntries()
    {
        InitializeComponent();
        SetModel(Model);

        Model.Navigation = Navigation;
        Model.PropertyChanged += (s, e) =>
        {
            // Only IsBusy changes swap templates; other property notifications are ignored.
            if (e.PropertyName == nameof(Model.IsBusy))
                ControlTemplate = Model.IsBusy ? (ControlTemplate)Resources["EntriesLoadingTemplate"] : (ControlTemplate)Application.Current.Resources["BaseAppPageTemplate"];
        };
    }

    public ICommand AppearingCommand { get; set; }
    public ICommand DisappearingCommand { get; set; }

    /// <summary>
    /// Every read asks the container again, so returning one shared model depends on its
    /// registration.
    /// </summary>
    public ITimeClockEntriesViewModel Model => CoreInitializer.Container.GetService<ITimeClockEntriesViewModel>()!;

    public void DisposePage()
    {
    }

    object IBaseAppView.Model => Model;

    private void OnPageTapped(object sender, TappedEventArgs e)
    {
        // Forwards the tap so any open search is cancelled.
        SearchView.OnCancelSearch(sender, e);
    }
}
