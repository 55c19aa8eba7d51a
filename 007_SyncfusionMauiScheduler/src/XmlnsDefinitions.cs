using Microsoft.Maui.Controls;

// XAML names the scheduler's types through the Syncfusion namespace.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.Scheduler")]
