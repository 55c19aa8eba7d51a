// Stand-in for Syncfusion.Maui.Core's XAML namespace: the Syncfusion xmlns maps to Syncfusion.Maui.Core.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.Core")]
