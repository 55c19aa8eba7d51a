using MvvmHelpers;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.ViewModels;

/// <summary>
/// One tab of a tabbed screen (time clock, project financials): its header, its place among the
/// tabs, and the view, already joined to its view model, that the tab shows.
/// </summary>
public class CustomTabViewModel : ObservableObject
{
    public string TabHeader { get; set; }

    public int TabPosition { get; set; }

    public IBaseAppView TemplatedView { get; set; }
}
