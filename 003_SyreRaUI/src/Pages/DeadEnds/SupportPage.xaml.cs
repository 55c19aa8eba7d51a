namespace SyreRa.UI.Pages.DeadEnds;

using SyreRa.UI.Entities.Interfaces.DeadEnds;

/// <summary>
/// The view class for the support page class
/// </summary>
public partial class SupportPage : BaseAppPage<ISupportPageViewModel>
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public SupportPage()
    {
        // Loads the XAML; its BindingContext binds to this page's Model, so bindings target the
        // view model.
        this.InitializeComponent();
    }
}
