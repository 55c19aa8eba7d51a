/*
 * Content view whose layout is defined in its compiled XAML; the constructor only loads that
 * markup.
 */
using Core.Entities.Shared;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

namespace SyreRa.Components.Pills
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncEntryDisplay : ContentView
    {
        public SyncEntryDisplay()
        {
            InitializeComponent();
        }
    }
}
