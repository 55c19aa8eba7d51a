/*
 * A form cell that shows a prompt and a formatted time, and opens a Syncfusion time picker when
 * the effects view is tapped. Confirming in the picker stores the chosen time in DisplayValue and
 * passes it to TimeSelectedCommand, while cancelling clears it. Each DisplayValue change flows
 * back through OnDisplayValueChanged, which updates the picker selection and the shown text. The
 * text follows the picker's current Format, which OnTimePickerFormatChanged updates.
 */
using System.Windows.Input;
using Syncfusion.Maui.Picker;

namespace SyreRa.Components.DataEntry;

public partial class TimePickerFieldCell
{
    public static readonly BindableProperty PromptLabelTextProperty =
        BindableProperty.Create(nameof(PromptLabelText), typeof(string), typeof(TimePickerFieldCell),
            null, BindingMode.OneWay);


    public static readonly BindableProperty DisplayValueProperty =
        BindableProperty.Create(nameof(DisplayValue), typeof(TimeSpan?), typeof(TimePickerFieldCell),
            null, BindingMode.OneWay,
            propertyChanged: OnDisplayValueChanged);


    public static readonly BindableProperty TimeSelectedCommandProperty =
        BindableProperty.Create(nameof(TimeSelectedCommand), typeof(ICommand), typeof(TimePickerFieldCell),
            null, BindingMode.OneWay);

    public static readonly BindableProperty TimeFormatProperty =
        BindableProperty.Create(nameof(TimeFormat), typeof(PickerTimeFormat), typeof(TimePickerFieldCell),
            PickerTimeFormat.h_mm_tt, BindingMode.OneWay,
            propertyChanged: OnTimePickerFormatChanged);

    public TimePickerFieldCell()
    {
        InitializeComponent();

        //Fix picker selection line colour
        TimeFieldPicker.SelectionView.Background = new SolidColorBrush(Colors.White);
        TimeFieldPicker.SelectionView.Stroke = Colors.Blue;

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            TimeFieldPicker.IsOpen = true;
        };
        // Clearing first leaves this tap as the effects view's only gesture recognizer, so a tap
        // opens the picker once.
        SfEffectsView.GestureRecognizers.Clear();
        SfEffectsView.GestureRecognizers.Add(tap);
    }

    public TimeSpan? DisplayValue
    {
        get => (TimeSpan?)GetValue(DisplayValueProperty);
        set
        {
            // Skipping equal values avoids raising change notifications when the same time is set
            // again.
            if (DisplayValue != value)
                SetValue(DisplayValueProperty, value);
        }
    }

    /// <summary>
    /// Write-only: the value goes straight to the inner picker.
    /// </summary>
    public string? PickerAutomationId
    {
        set => TimeFieldPicker.AutomationId = value;
    }

    public string PromptLabelText
    {
        get => (string)GetValue(PromptLabelTextProperty);
        set => SetValue(PromptLabelTextProperty, value);
    }

    public PickerTimeFormat TimeFormat
    {
        get => (PickerTimeFormat)GetValue(TimeFormatProperty);
        set => SetValue(TimeFormatProperty, value);
    }

    public ICommand TimeSelectedCommand
    {
        get => (ICommand)GetValue(TimeSelectedCommandProperty);
        set => SetValue(TimeSelectedCommandProperty, value);
    }

    private static void OnDisplayValueChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var timeFieldCell = (TimePickerFieldCell)bindable;

        if (newvalue is null)
        {
            // A null value blanks the text but leaves the picker's SelectedTime unchanged.
            timeFieldCell.DisplayValueText.Text = string.Empty;
        }
        else
        {
            if ((TimeSpan?)oldvalue == (TimeSpan?)newvalue) return;
            var time = (TimeSpan?)newvalue;
            timeFieldCell.TimeFieldPicker.SelectedTime = time;
            // The time is added to today's date so it can be formatted, e.g. 14:30 shows as
            // "14:30" under HH_mm or "2:30 PM" otherwise in an English culture.
            timeFieldCell.DisplayValueText.Text = DateTime.Today.Add(time!.Value).ToString(timeFieldCell.TimeFieldPicker.Format == PickerTimeFormat.HH_mm ? "HH:mm" : "h:mm tt");
        }
    }

    private static void OnTimePickerFormatChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (newvalue is null || (PickerTimeFormat)oldvalue == (PickerTimeFormat)newvalue)
            return;

        var timeFieldCell = (TimePickerFieldCell)bindable;

        // Only a change to HH_mm updates the picker and the text here; any other new format is not
        // applied to the picker.
        if ((PickerTimeFormat)newvalue == PickerTimeFormat.HH_mm)
        {
            timeFieldCell.TimeFieldPicker.Format = PickerTimeFormat.HH_mm;
            // DateTime.Today.TimeOfDay is zero, so a midnight value shows empty text, while 14:30
            // shows "14:30".
            timeFieldCell.DisplayValueText.Text = timeFieldCell.DisplayValue.HasValue && timeFieldCell.DisplayValue != DateTime.Today.TimeOfDay ? DateTime.Today.Add(timeFieldCell.DisplayValue!.Value).ToString("HH:mm") : string.Empty;
        }
    }

    private void TimeFieldPicker_CancelButtonClicked(object sender, EventArgs e)
    {
        // Setting null runs OnDisplayValueChanged, which blanks the shown text.
        DisplayValue = null;
        TimeFieldPicker.IsOpen = false;
    }

    private void TimeFieldPicker_OkButtonClicked(object sender, EventArgs e)
    {
        DisplayValue = TimeFieldPicker.SelectedTime;
        // The command receives the same time that was just stored in DisplayValue.
        TimeSelectedCommand?.Execute(TimeFieldPicker.SelectedTime);
        TimeFieldPicker.IsOpen = false;
    }
}
