/*
 * Wraps an Entry named EntryField inside a Syncfusion input layout and recolors that layout's hint
 * label from focus and content. The bindable properties expose the entry's settings, and only Text
 * has a change callback. Focusing sets the hint to the primary blue. Losing focus, or a Text
 * change while unfocused, sets black for non-empty text and a muted resource color otherwise. A
 * PageTappedMessage whose value is true removes focus from the field, which then runs the unfocus
 * recoloring.
 */
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Color = Microsoft.Maui.Graphics.Color;

namespace Components.DataEntry;

public partial class CustomEntry
{
    public static readonly BindableProperty ReturnTypeProperty =
        BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(CustomEntry),
            ReturnType.Next, BindingMode.OneWay);

    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomEntry), null, BindingMode.OneWay);

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomEntry), null, BindingMode.OneWay);

    public static readonly BindableProperty EntryAutomationIdProperty =
        BindableProperty.Create(nameof(EntryAutomationId), typeof(string), typeof(CustomEntry), null, BindingMode.OneWay);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntry), null,
            BindingMode.OneWay, propertyChanged: TextPropertyChanged);

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(CustomEntry), null, BindingMode.OneWay);

    public CustomEntry()
    {
        InitializeComponent();
        // The handler only unfocuses when the message value is true and the field currently has
        // focus, so other taps leave the entry untouched.
        WeakReferenceMessenger.Default.Register<PageTappedMessage>(this, (_, m) =>
        {
            if (m.Value && EntryField.IsFocused)
                EntryField.Unfocus();
        });
    }

    public Entry Entry => EntryField;

    public ReturnType ReturnType
    {
        get => (ReturnType)GetValue(ReturnTypeProperty);
        set => SetValue(ReturnTypeProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public string EntryAutomationId
    {
        get => (string)GetValue(EntryAutomationIdProperty);
        set => SetValue(EntryAutomationIdProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A Text change during typing is ignored so the blue focus color stays until the field
        // loses focus.
        if (bindable is not CustomEntry { Entry.IsFocused: false } customEntry) return;

        // For example, "abc" gives black, while null or "" gives the Color05 resource, or DimGray
        // when there is no current application or the resource is not a Color.
        var color = newValue is string { } text && !string.IsNullOrEmpty(text)
            ? Colors.Black
            : Application.Current?.Resources["Color05"] as Color ?? Colors.DimGray;

        customEntry.UpdateHintLabelStyle(color);
    }

    private void VisualElement_OnFocused(object sender, FocusEventArgs e)
    {
        var color = Application.Current?.Resources["PrimaryBlue"] as Color ?? Colors.Blue;
        UpdateHintLabelStyle(color);
    }

    private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
    {
        // This reads the inner entry's text rather than the bindable Text property.
        var color = string.IsNullOrEmpty(Entry.Text)
            ? Application.Current?.Resources["Color05"] as Color ?? Colors.DimGray
            : Colors.Black;

        UpdateHintLabelStyle(color);
    }

    private void UpdateHintLabelStyle(Color c)
    {
        // Each call builds a new LabelStyle, so the font family and size are set again together
        // with the color.
        InputLayout.HintLabelStyle = new LabelStyle
        {
            TextColor = c,
            FontFamily = "Inter-Regular",
            FontSize = 14
        };
    }
}
