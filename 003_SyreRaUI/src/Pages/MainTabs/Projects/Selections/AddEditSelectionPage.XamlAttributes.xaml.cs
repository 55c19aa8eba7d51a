#nullable disable

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;
[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("UI/Pages/MainTabs/Projects/Selections/AddEditSelectionPage.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class AddEditSelectionPage : BaseAppPage<SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections.IAddEditSelectionPageViewModel> 
{
}
