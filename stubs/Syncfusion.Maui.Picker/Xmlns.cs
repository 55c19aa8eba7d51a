// Stand-in for Syncfusion.Maui.Picker's XAML namespace: the Syncfusion xmlns maps to Syncfusion.Maui.Picker.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.Picker")]
