/*
 * Shows an error state made of an image, a header, detail text and an action with a name and a
 * command, each held in a one-way bindable property so a page or view model can drive it. The
 * layout comes from the XAML half of this partial class, and the C# properties only wrap GetValue
 * and SetValue.
 */
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace SyreRa.Components.Error;

public partial class CustomErrorView : ContentView
{ 

	/// <summary>
	/// Each property defaults to null, so unset text and commands stay empty until bound or
	/// assigned.
	/// </summary>
	public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(Components.RowDisplays.DefaultTwoRowDisplay),
null, BindingMode.OneWay);

	public static readonly BindableProperty ErrorHeaderTextProperty = BindableProperty.Create(nameof(ErrorHeaderText), typeof(string), typeof(Components.RowDisplays.DefaultTwoRowDisplay),
	 null, BindingMode.OneWay);

	public static readonly BindableProperty ErrorDetailTextProperty = BindableProperty.Create(nameof(ErrorDetailText), typeof(string), typeof(Components.RowDisplays.DefaultTwoRowDisplay),
		null, BindingMode.OneWay);

	public static readonly BindableProperty ActionNameProperty = BindableProperty.Create(nameof(ActionName), typeof(string), typeof(Components.RowDisplays.DefaultTwoRowDisplay),
	null, BindingMode.OneWay);

	public static readonly BindableProperty ActionCommandProperty = BindableProperty.Create(nameof(ActionCommand), typeof(ICommand), typeof(Components.RowDisplays.DefaultTwoRowDisplay),
		null, BindingMode.OneWay);
	public CustomErrorView()
	{
		// Builds the XAML-declared children; they do not exist until this runs.
		InitializeComponent();
	}
	public ICommand ActionCommand
	{
		get => (ICommand)GetValue(ActionCommandProperty);
		set => SetValue(ActionCommandProperty, value);
	}
	public string ActionName
	{
		get => (string)GetValue(ActionNameProperty);
		set => SetValue(ActionNameProperty, value);
	}
	public string ErrorHeaderText
	{
		get => (string)GetValue(ErrorHeaderTextProperty);
		set => SetValue(ErrorHeaderTextProperty, value);
	}
	public string ErrorDetailText
	{
		get => (string)GetValue(ErrorDetailTextProperty);
		set => SetValue(ErrorDetailTextProperty, value);
	}
	public string ImageSource
	{
		get => (string)GetValue(ImageSourceProperty);
		set
		{
			SetValue(ImageSourceProperty, value);
			// Runs only when code assigns the C# property, not when a binding sets the value
			// directly, and notifies even if the value is unchanged.
			OnPropertyChanged(nameof(ImageSource));
		}
	}
}
