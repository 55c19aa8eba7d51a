/*
 * Builds a MAUI page from its compiled XAML markup, taking its view model through the constructor
 * and handing it to the generic base page.
 */
using SyreRa.Components.Behaviors;
using SyreRa.Components.Enums;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Helpers;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewScheduleTaskDetailsPage : BaseAppPage<INewScheduleTaskDetailsPageViewModel>
    {
        public NewScheduleTaskDetailsPage(INewScheduleTaskDetailsPageViewModel pageVM) : base(pageVM)
        {
            // Creates the controls declared in the XAML; without this call the page shows none of
            // its markup.
            InitializeComponent();
        }
    }
}
