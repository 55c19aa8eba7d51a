/*
 * A .NET MAUI view pairs a prompt label with a text entry and forwards its bindable properties to
 * the named XAML children PromptLabel, TextEntry and SfEffectsView. Assigning a non-null tap
 * command gives it to TextEntry and attaches the shared Recognizer to the effects view. Each later
 * tap then runs that command. InitializeComponent must run before any setter that touches those
 * children.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using SyreRa.Core.Entities.Extensions;
using Microsoft.Maui.Controls.Shapes;

namespace SyreRa.Components.Labels;

public partial class LabelFieldCell
{
	/// <summary>
	/// Each change runs OnPropertyChanged, which wires the command into the child views; a null
	/// value returns early and leaves any earlier wiring as it was.
	/// </summary>
	public static readonly BindableProperty CustomTapCommandProperty = BindableProperty.Create(
		$"{nameof(CustomTapCommand)}",
		typeof(ICommand), typeof(LabelFieldCell), default(ICommand),
		BindingMode.OneWay, propertyChanged: OnPropertyChanged);

	/// <summary>
	/// A single recognizer per cell is reused, so assigning the command again clears and re-adds
	/// the same object instead of stacking handlers.
	/// </summary>
	public TapGestureRecognizer Recognizer{ get; } = new TapGestureRecognizer();
	private bool _hasInitialFocus;

	public LabelFieldCell()
	{
		InitializeComponent();
		// The command runs with a null parameter, and only when CanExecute(null) returns true.
		Recognizer.Tapped += (_, _) =>
		{
			if (CustomTapCommand is not null && CustomTapCommand.CanExecute(null))
			{
				CustomTapCommand.Execute(null);
			}
		};
	}

	public ICommand? CustomTapCommand 
	{
		get => (ICommand?)GetValue(CustomTapCommandProperty); 
		set => SetValue(CustomTapCommandProperty, value);
	}

	public bool HasInitialFocus
	{
		get => _hasInitialFocus;
		set
		{
			_hasInitialFocus = value;
			// Only true requests focus; false just stores the flag and does not unfocus the entry.
			if (value)
			{
				TextEntry.Focus();
			}
		}
	}

	public string PromptLabelAutomationId
	{
		set => PromptLabel.AutomationId = value;
	}

	public static readonly BindableProperty PromptLabelTextProperty = BindableProperty.Create(
		$"{nameof(PromptLabelText)}",
		typeof(string), typeof(LabelFieldCell), default(string?),
		BindingMode.OneWay, propertyChanged: OnPromptLabelTextChanged);

	public string PromptLabelText
	{
		get => (string)GetValue(PromptLabelTextProperty); 
		set => SetValue(PromptLabelTextProperty, value);
	}

	public string TextEntryAutomationId
	{
		get => TextEntry.AutomationId; 
		set => TextEntry.AutomationId = value;
	}

	/// <summary>
	/// The change handler copies each new string value into TextEntry.Text.
	/// </summary>
	public static readonly BindableProperty TextEntryTextProperty = BindableProperty.Create(
		$"{nameof(TextEntryText)}",
		typeof(string), typeof(LabelFieldCell), default(string?),
		BindingMode.TwoWay, propertyChanged: OnTextEntryTextChanged);

	public string TextEntryText
	{
		get => (string)GetValue(TextEntryTextProperty); 
		set => SetValue(TextEntryTextProperty, value);
	}

	public LineBreakMode PromptLabelLineBreakMode
	{
		set => PromptLabel.LineBreakMode = value;
	}
	
	public LineBreakMode TextEntryLabelLineBreakMode
	{
		set => TextEntry.LineBreakMode = value;
	}

	public TextAlignment PromptLabelVerticalTextAlignment
	{
		set => PromptLabel.VerticalTextAlignment = value;
	}

	private static void OnPromptLabelTextChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if ((bindable as LabelFieldCell) is not { } contentView)
		{
			return;
		}

		if (newValue is not string textEntryText)
		{
			return;
		}
		
		contentView.PromptLabel.Text = textEntryText;
	}
	
	private static void OnTextEntryTextChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if ((bindable as LabelFieldCell) is not { } contentView)
		{
			return;
		}

		// Non-string values, including null, are ignored, so setting the property to null keeps
		// the text already shown.
		if (newValue is not string textEntryText)
		{
			return;
		}
		
		contentView.TextEntry.Text = textEntryText;
	}
	
	private static void OnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
	{
		if (bindable as LabelFieldCell is not { } picker || picker.CustomTapCommand.IsNull())
		{
			return;
		}
		
		picker.TextEntry.Command = picker.CustomTapCommand;
		// The recognizers are cleared before Recognizer is added, so the effects view holds
		// exactly one recognizer after each assignment.
		picker.SfEffectsView.IsEnabled = true;
		picker.SfEffectsView.GestureRecognizers.Clear();
		picker.SfEffectsView.GestureRecognizers.Add(picker.Recognizer);

	}
}
