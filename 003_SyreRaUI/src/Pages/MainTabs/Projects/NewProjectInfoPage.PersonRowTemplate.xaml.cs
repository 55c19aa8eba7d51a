/*
 * Builds the row template for the people list on the new-project info page. Each row shows a
 * person's name, avatar text and photo from its item, and its command goes to the page's view
 * model with that item.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewProjectInfoPage : BaseAppPage<INewProjectInfoPageViewModel> {
        public NewProjectInfoPage(INewProjectInfoPageViewModel viewModel) : base(viewModel) { InitializeComponent(); }

        private DataTemplate CreatePersonRowTemplate() {
            // The factory runs once for each row it creates, so every row gets its own display,
            // and the plain-path bindings resolve against that row's item.
            return new DataTemplate(() => {
                var row = new DefaultTwoRowDisplay();
                row.SetBinding(DefaultTwoRowDisplay.PrimaryTextProperty, "DisplayName");
                row.PrimaryTextAutomationId = "primaryTextDisplay";
                row.SetBinding(DefaultTwoRowDisplay.PlaceholderTextProperty, "AvatarText");
                row.MainGridMargin = new Thickness(6d, 0d);
                row.SetValue(DefaultTwoRowDisplay.LabelVerticalOptionsProperty, LayoutOptions.Center);
                row.PlaceholderTextAutomationId = "placeholderTextDisplay";
                row.SetBinding(DefaultTwoRowDisplay.MainImageSourceProperty, "PhotoName");
                row.ImageAutomationId = "mainImageDisplay";
                // The row's context is the item, so the command is read from
                // BindingContext.ItemSelected on the element named NewProjectInfoContentPage.
                row.SetBinding(DefaultTwoRowDisplay.CommandProperty,
                    new Binding("BindingContext.ItemSelected", source: FindByName("NewProjectInfoContentPage")));
                // Path "." passes the whole row item as the command parameter.
                row.SetBinding(DefaultTwoRowDisplay.CommandParameterProperty, ".");
                return row;
            });
        }
    }
}
