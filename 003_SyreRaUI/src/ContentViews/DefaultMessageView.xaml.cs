/*
 * A reusable MAUI view that shows a Lottie animation, a title, a message and an optional command
 * button, each driven by a bindable property. Assigning State a value other than Custom reads the
 * StateMetadataAttribute on that enum member and fills Icon, TitleText and MessageText from it,
 * translating the title and message for the current culture. Changing Icon swaps the animation's
 * file source. Changing Command or IsCommandVisible raises a change notification for the computed
 * IsCommand, so anything bound to it is refreshed.
 */
using System.Reflection;
using Core.Entities.Shared;
using SkiaSharp.Extended.UI.Controls;
using System.Globalization;
using System.Windows.Input;

namespace SyreRa.UI.ContentViews;

public partial class DefaultMessageView : ContentView
{
	public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string),
		typeof(DefaultMessageView), propertyChanged: IconPropertyChanged);

	public static readonly BindableProperty IconWidthProperty =
		BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(DefaultMessageView), 250d);

	public static readonly BindableProperty IconHeightProperty =
		BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(DefaultMessageView), 250d);

	public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(DefaultMessageView));

	public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(nameof(MessageText), typeof(string), typeof(DefaultMessageView));

	/// <summary>
	/// The default caption is translated once, when the static fields are initialized, using the
	/// culture current at that moment; a later culture change does not update it.
	/// </summary>
	public static readonly BindableProperty TextCommandProperty = BindableProperty.Create(nameof(TextCommand), typeof(string), typeof(DefaultMessageView), TranslateHelper.GetValue(CultureInfo.CurrentCulture, "Retry", false, false));

	public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DefaultMessageView), propertyChanged: CommandPropertyChanged);

	/// <summary>
	/// The default style is looked up in the application resources during static initialization; if
	/// Application.Current is null then, the default is null.
	/// </summary>
	public static readonly BindableProperty CommandStyleProperty = BindableProperty.Create(nameof(CommandStyle), typeof(Style), typeof(DefaultMessageView), Application.Current?.Resources["ErrorStateRetryButtonStyle"]);

	public static readonly BindableProperty IsCommandVisibleProperty = BindableProperty.Create(nameof(IsCommandVisible), typeof(bool), typeof(DefaultMessageView), true, propertyChanged: CommandVisiblePropertyChanged);

	public DefaultMessageView()
	{
		InitializeComponent();
	}

	public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public double IconWidth
    {
        get => (double)GetValue(IconWidthProperty);
        set => SetValue(IconWidthProperty, value);
    }

    public double IconHeight
    {
        get => (double) GetValue(IconHeightProperty);
        set => SetValue(IconHeightProperty, value);
    }
    
    public string TitleText
    {
        get => (string) GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }
    
    public string MessageText
    {
        get => (string)GetValue(MessageTextProperty);
        set => SetValue(MessageTextProperty, value);
    }
    
    public string TextCommand
    {
        get => (string)GetValue(TextCommandProperty);
        set => SetValue(TextCommandProperty, value);
    }
    
    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
    
    public Style CommandStyle
    {
        get => (Style)GetValue(CommandStyleProperty);
        set => SetValue(CommandStyleProperty, value);
    }
    
    public bool IsCommandVisible
    {
        get => (bool)GetValue(IsCommandVisibleProperty);
        set => SetValue(IsCommandVisibleProperty, value);
    }
    /// <summary>
    /// IsCommand has no backing store and is true only when both parts hold; for example, a set
    /// Command with IsCommandVisible false gives false.
    /// </summary>
    public bool IsCommand => Command != null && IsCommandVisible;

    /// <summary>
    /// Because the default is Custom, OnStateChanged changes nothing until a different state is
    /// assigned.
    /// </summary>
    public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State),
        typeof(DefaultMessageViewState), typeof(DefaultMessageView), DefaultMessageViewState.Custom,
        propertyChanged: OnStateChanged);
    public DefaultMessageViewState? State
    {
        get => (DefaultMessageViewState?)GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }

    private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Custom returns early, so Icon, TitleText and MessageText set directly are kept;
        // switching back to Custom does not clear values filled by an earlier state.
        if (bindable is not DefaultMessageView messageView ||
            newValue is not DefaultMessageViewState state ||
            state == DefaultMessageViewState.Custom) return;
        
        var enumType = state.GetType();
        // Reflection looks up the enum member's field by its name to read its attribute; a member
        // without the attribute leaves the view unchanged.
        FieldInfo? info = enumType.GetField(state.ToString());
        object[]? attributes = info?.GetCustomAttributes(typeof(StateMetadataAttribute), false);
        if (attributes is not null && attributes.Length > 0)
        {
            // Only the first matching attribute is used.
            var stateType = (StateMetadataAttribute)attributes[0];
            
            // Setting Icon fires IconPropertyChanged, so the animation is replaced as part of the
            // state change.
            messageView.Icon = stateType.Icon;
            messageView.TitleText = TranslateHelper.GetValue(CultureInfo.CurrentCulture, stateType.Title, false, false);
            // A null Message clears MessageText instead of being passed to the translator.
            messageView.MessageText = stateType.Message != null
                ? TranslateHelper.GetValue(CultureInfo.CurrentCulture, stateType.Message, false, false)
                : null;
        }
    }

    private static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not DefaultMessageView messageView) return;

        messageView.UpdateIsCommand();
    }
    
    private static void CommandVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not DefaultMessageView messageView) return;

        messageView.UpdateIsCommand();
    }

    /// <summary>
    /// Because IsCommand is computed, this manual notification is the only way bound views learn
    /// that it may have changed.
    /// </summary>
    private void UpdateIsCommand()
    {
        OnPropertyChanged(nameof(IsCommand));
    }

    private static void IconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not DefaultMessageView messageView) return;

        // A new source is built each time from Icon, which already holds the new value, and is
        // assigned to the LottieView element created by InitializeComponent.
        messageView.LottieView.Source = new SKFileLottieImageSource { File = messageView.Icon };
    }
}
