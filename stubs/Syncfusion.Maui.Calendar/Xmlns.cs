// Stand-in for Syncfusion.Maui.Calendar's XAML namespace: the Syncfusion xmlns maps to Syncfusion.Maui.Calendar.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.Calendar")]
