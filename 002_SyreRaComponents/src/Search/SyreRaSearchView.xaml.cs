using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using CommunityToolkit.Maui.Core.Platform;
using SyreRa.Components.Buttons;
using SyreRa.Components.Extensions;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Modules.Global;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Search;

public partial class SyreRaSearchView
{
	/// <summary>
	///     https://learn.microsoft.com/en-us/dotnet/maui/fundamentals/bindable-properties?view=net-maui-8.0
	/// </summary>
	public static readonly BindableProperty CancelSearchProperty =
		BindableProperty.Create(nameof(CancelSearch), typeof(ICommand), typeof(SyreRaSearchView));

	public static readonly BindableProperty FilterProperty =
		BindableProperty.Create(nameof(Filter), typeof(ICommand), typeof(SyreRaSearchView));

	public static readonly BindableProperty SearchBarFocusedProperty =
		BindableProperty.Create(nameof(SearchBarFocused), typeof(ICommand), typeof(SyreRaSearchView));

	public static readonly BindableProperty SearchCommandProperty =
		BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SyreRaSearchView));

	public static readonly BindableProperty SearchTextChangedProperty =
		BindableProperty.Create(nameof(SearchTextChanged), typeof(ICommand), typeof(SyreRaSearchView));

	public static readonly BindableProperty SearchTextProperty =
		BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SyreRaSearchView));

	public static readonly BindableProperty PlaceholderTextProperty =
		BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(SyreRaSearchView),
			TranslateExtension.GetValue(nameof(DefaultWords.SearchDefaultText)));

	/// <summary>
	/// Filter clicks are allowed until a visual-state update says otherwise.
	/// </summary>
	private bool _isFilterClickable = true;

	public SyreRaSearchView()
	{
		InitializeComponent();
		// Focused and Unfocused share one handler, which reads SearchBar.IsFocused rather than the
		// event arguments to pick the state.
		SearchBar.TextChanged += SearchBar_TextChanged;
		SearchBar.Focused += SearchBar_FocusChanged;
		SearchBar.Unfocused += SearchBar_FocusChanged;
	}

	public ICommand CancelSearch
	{
		get => (ICommand)GetValue(CancelSearchProperty);
		set => SetValue(CancelSearchProperty, value);
	}

	public string CancelSearchAutomationId
	{
		set => CancelButton.AutomationId = value;
	}

	public ICommand Filter
	{
		get => (ICommand)GetValue(FilterProperty);
		set => SetValue(FilterProperty, value);
	}

	public string PlaceholderText
	{
		get => (string)GetValue(PlaceholderTextProperty);
		set => SetValue(PlaceholderTextProperty, value);
	}

	public ICommand SearchBarFocused
	{
		get => (ICommand)GetValue(SearchBarFocusedProperty);
		set => SetValue(SearchBarFocusedProperty, value);
	}

	public string SearchText
	{
		get => (string)GetValue(SearchTextProperty);
		set => SetValue(SearchTextProperty, value);
	}

	public string SearchTextAutomationId
	{
		set => SearchBar.AutomationId = value;
	}

	public ICommand SearchCommand
	{
		get => (ICommand)GetValue(SearchCommandProperty);
		set => SetValue(SearchCommandProperty, value);
	}

	public ICommand SearchTextChanged
	{
		get => (ICommand)GetValue(SearchTextChangedProperty);
		set => SetValue(SearchTextChangedProperty, value);
	}

	/// <summary>
	/// On iOS this is the screen width in device-independent units, e.g. 1170 pixels / density 3 =
	/// 390. Elsewhere -1 leaves WidthRequest unset, so the layout sizes the bar.
	/// </summary>
	[SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Override is used in XAML for Android platform")]
	public double ScreenWidth =>
		DeviceInfo.Platform == DevicePlatform.iOS
			? DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density
			: -1;

	/// <summary>
	///     This is used so the view can be used outside of a Grid.
	///     But currently does not work if used outside of the Grid in other view.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public void OnCancelSearch(object sender, EventArgs e)
	{
		try
		{
			// Needed so the Application do not use the height of the keyboard for some other component when closing the search bar and refreshing layout.
			// It will instead recalculate the height of the layout after the keyboard has been closed.
			// https://github.com/dotnet/maui/issues/18711
			if (SearchBar.IsSoftKeyboardShowing())
			{
				// Can't await the Task as Android UI thread cant run multiple tasks
				Task.Delay(200);
				SearchBar.HideKeyboardAsync(default);
			}

			// Any exception from hiding the keyboard or from the command is swallowed, so a cancel
			// never crashes the screen.
			CancelSearch?.Execute(null);
		}
		catch (Exception)
		{
			// ignored
		}
	}

	private void FilterButton_OnClicked(object sender, EventArgs e)
	{
		// This is a fix for Android, as there is currently a problem on Android which only allows one selected item in picker at a time.
		// So we need to avoid that on search list screen, the company filter opens automatically after CancelSearch command is executed.
		if (!_isFilterClickable && DeviceInfo.Platform == DevicePlatform.Android)
		{
			// This click only re-arms the flag and does not run Filter, so a click that arrives as
			// the cancel button hides cannot open the filter.
			_isFilterClickable = true;
		}
		else
		{
			Filter?.Execute(null);
		}
	}

	private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
	{
		HandleSearchButtonsVisualState();

		// Don't care about executing cancel if the command for TextChanged is executed
		if (!e.NewTextValue.IsBlank() || (SearchTextChanged != null && SearchTextChanged.IsAssigned()))
		{
			return;
		}

		// Doing CancelSearch to be able fallback to the default state if search text is empty.
		CancelSearch?.Execute(null);
	}

	private void SearchBar_FocusChanged(object sender, FocusEventArgs focusEventArgs)
	{
		HandleSearchButtonsVisualState();

		// This cast expects the search bar to sit directly inside a Border, as laid out in the
		// XAML; any other parent throws here.
		var searchBarBorder = (Border)SearchBar.Parent;

		// Return on non-border styled search bar
		if (searchBarBorder.Stroke is not SolidColorBrush currentBorderColor)
		{
			return;
		}

		// This falls back to DimGray when there is no current application or the resource is not a
		// Color.
		var newBorderColor =
			(Application.Current?.Resources[SearchBar.IsFocused ? "PrimaryBlue" : "BorderGray"] as
				Color) ?? Colors.DimGray;

		// Animates the transition from the default and selected color of the border
		searchBarBorder.ColorTo(currentBorderColor.Color, newBorderColor,
			color => searchBarBorder.Stroke = color, 250,
			SearchBar.IsFocused ? Easing.CubicIn : Easing.CubicOut);
	}

	private void HandleSearchButtonsVisualState()
	{
		// The buttons stay in search mode while there is text, even after focus is lost.
		var isFiltering = !SearchBar.Text.IsBlank() || SearchBar.IsFocused;

		// Cancel and filter buttons share column 1, and the cancel button lies over the filter
		// button while visible. The flag drops only as the cancel button hides, so after the search
		// is left on Android the next filter click is swallowed once. Column 1 stays 65 wide while
		// searching or when a filter command is bound, and shrinks to 3 otherwise.
		_isFilterClickable = isFiltering || !CancelButton.IsVisible;

		// Instead of visibility true on cancel, it seems expanding position and box might be better? Seems to be to much for so few platforms, so visibility trigger will do.
		CancelButton.IsVisible = isFiltering;

		// MAGIC NUMBER: Based on embedded filter button size
		SearchGrid.ColumnDefinitions[1].Width = new GridLength(isFiltering || SearchGrid.GetValue(FilterProperty).IsAssigned() ? 65.0 : 3.0);
	}
}
