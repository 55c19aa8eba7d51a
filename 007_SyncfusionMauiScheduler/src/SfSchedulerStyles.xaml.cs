using Microsoft.Maui.Controls;
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Class to maintain the Scheduler View level styling properties. 
    /// </summary>
    public partial class SfSchedulerStyles : ResourceDictionary
    {
        public SfSchedulerStyles()
        {
            // Loads the paired XAML styles; without it the dictionary stays empty and no theme
            // styling applies.
            this.InitializeComponent();
        }
    }
}
