// Stand-in for Syncfusion.Maui.Sliders' XAML namespace: the Syncfusion xmlns maps to Syncfusion.Maui.Sliders.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.Sliders")]
