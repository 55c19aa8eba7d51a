/*
 * Sets up the page and gives the VSpec element a template that builds one row display per item.
 * Each row binds its primary text to PrimaryText and its decoration text to ChevronText, with a
 * fixed size and the "DefaultTextStyle" style.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using Microsoft.Maui.Graphics;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

public partial class SpecAndSelectionDetailsPage : BaseAppPage<ISpecAndSelectionDetailsPageViewModel>
{
   public SpecAndSelectionDetailsPage()
   {
      // This must run first, because it creates the VSpec element that the next line uses.
      InitializeComponent();
      // The template runs once for each row, so every row gets its own control and bindings.
      VSpec.OneRowDisplayDataTemplate = new DataTemplate(() => 
      {
         var row = new Components.RowDisplays.DefaultOneRowDisplay();
         row.SetBinding(Components.RowDisplays.DefaultOneRowDisplay.PrimaryTextProperty, new Microsoft.Maui.Controls.Binding("PrimaryText"));
         row.SetBinding(Components.RowDisplays.DefaultOneRowDisplay.DecorationTextProperty, new Microsoft.Maui.Controls.Binding("ChevronText"));
         row.HeightRequest = 45;
         row.DecorationTextColumnWidth = new GridLength(200);
         row.MainGridPadding = new Thickness(16,0,10,0);
         row.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
         row.PrimaryTextStyle = FindStyle("DefaultTextStyle");
         row.DecorationTextStyle = FindStyle("DefaultTextStyle");
         return row;
      });
   }

   private Style FindStyle(string key)
   {
      // The page's own resources win over the application's when both hold this key.
      return (Style)(Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key]);
   }
}
