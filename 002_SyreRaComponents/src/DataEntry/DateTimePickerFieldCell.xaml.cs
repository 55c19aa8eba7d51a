using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using Syncfusion.Maui.Picker;

namespace SyreRa.Components.DataEntry;

/// <summary>
/// A data entry component with a horizontal row with a prompt text on the left and
/// a date picker control on the right.
/// </summary>
public partial class DateTimePickerFieldCell : ContentView
{
    public static readonly BindableProperty DisplayValueProperty = BindableProperty.Create(nameof(DisplayValue),
        typeof(DateTime?),
        typeof(DateTimePickerFieldCell),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnDisplayValueChanged);

    public static readonly BindableProperty PromptLabelTextProperty = BindableProperty.Create(nameof(PromptLabelText),
        typeof(string),
        typeof(DateTimePickerFieldCell),
        null, BindingMode.OneWay);

    public static readonly BindableProperty DisplayValueFormatProperty = BindableProperty.Create(nameof(DisplayValueFormat),
        typeof(string),
        typeof(DateTimePickerFieldCell),
        defaultBindingMode: BindingMode.OneWay);

    private const string DefaultDateFormat = "ddd, MMM dd, yyyy";

    /// <summary>
    /// A data entry component with a horizontal row with a prompt text on the left and
    /// a date picker control on the right.
    /// </summary>
    public DateTimePickerFieldCell()
    {
        try
        {
            InitializeComponent();
            // Set after InitializeComponent so a format assigned in XAML or by binding later
            // replaces this default.
            SetValue(DisplayValueFormatProperty, DefaultDateFormat);

            //Syncfusion
            DateFieldPicker.SelectionView.Background = new SolidColorBrush(Colors.White);
            DateFieldPicker.SelectionView.Stroke = Colors.Blue;

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Taps on the effects view open the dialog; this handler replaces any recognizers
            // already on it.
            tapGestureRecognizer.Tapped += (_, __) => DateFieldPicker.IsOpen = true;

            SfEffectsView.GestureRecognizers.Clear();
            SfEffectsView.GestureRecognizers.Add(tapGestureRecognizer);
        }
        catch (Exception e)
        {
            // Construction errors are only written to the console, so the cell can end up partly
            // set up.
            Console.WriteLine(e);
        }
    }

    public LineBreakMode PromptLabelLineBreakMode
    {
        set => PromptLabel.LineBreakMode = value;
    }

    public Thickness ControlPadding
    {
        set => ControlGrid.Padding = value;
    }

    public double ControlSpacing
    {
        set => ControlGrid.ColumnSpacing = value;
    }

    public DateTime? DisplayValue
    {
        get => (DateTime?)GetValue(DisplayValueProperty);
        set
        {
            // Skipping equal values avoids a redundant SetValue and a change notification back
            // through the TwoWay binding.
            if (DisplayValue != value)
                SetValue(DisplayValueProperty, value);
        }
    }

    public string DisplayValueFormat
    {
        get => (string)GetValue(DisplayValueFormatProperty);
        set => SetValue(DisplayValueFormatProperty, value);
    }

    public string PickerAutomationId
    {
        set => DateFieldPicker.AutomationId = value;
    }

    public Thickness DisplayValueTextPadding
    {
        set => DisplayValueText.Padding = value;
    }

    public string PromptLabelText
    {
        get => (string)GetValue(PromptLabelTextProperty);
        set => SetValue(PromptLabelTextProperty, value);
    }

    /// <summary>
    /// Hook into the <see cref="DisplayValueProperty"/> and update the appropriate
    /// child to display  the formatted date.
    /// </summary>
    /// <param name="bindable">The visual element</param>
    /// <param name="oldvalue">The old value</param>
    /// <param name="newvalue">The new value</param>
    private static void OnDisplayValueChanged(BindableObject bindable, object? oldvalue, object? newvalue)
    {
        var dateControl = (DateTimePickerFieldCell)bindable;
        
        // Clearing only blanks the text; the picker keeps its last SelectedDate, so reopening it
        // starts on that date.
        if (newvalue == null)
        {
            dateControl.DisplayValueText.Text = string.Empty;
            return;
        }

        // A null new value returns above, so this only skips re-pushing an unchanged date into the
        // picker, whose SelectedDate is also bound back to DisplayValue.
        if ((DateTime?)oldvalue == (DateTime?)newvalue)
            return;

        //Syncfusion update date picker
        dateControl.DateFieldPicker.SelectedDate = (DateTime?)newvalue;
        // The text is formatted from the picker's SelectedDate rather than newvalue, so it shows
        // whatever date the picker accepted.
        dateControl.DisplayValueText.Text = dateControl.DateFieldPicker.SelectedDate?.ToString(dateControl.DisplayValueFormat) ?? "";
    }

    //Syncfusion Date picker event actions
    private void DateFieldPicker_CancelButtonClicked(object sender, EventArgs e)
    {
        // The footer's Cancel button is labelled "Clear", so cancelling empties the value instead
        // of keeping the previous date.
        DisplayValue = null;
        DateFieldPicker.IsOpen = false;
    }

    private void DateFieldPicker_OkButtonClicked(object sender, EventArgs e)
    {
        // OK copies the picker's selection into DisplayValue, which updates the displayed text
        // through OnDisplayValueChanged.
        DisplayValue = DateFieldPicker.SelectedDate;
        DateFieldPicker.IsOpen = false;
    }
}
