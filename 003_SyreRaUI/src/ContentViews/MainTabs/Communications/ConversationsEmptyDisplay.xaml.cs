/*
 * A XAML content view that exposes one bindable command property, so a parent page can bind the
 * action its markup triggers.
 */
using System.Windows.Input;

namespace SyreRa.UI.ContentViews.MainTabs.Communications;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConversationsEmptyDisplay : ContentView
{
    /// <summary>
    /// No default value is given, so the command stays null until set or bound.
    /// </summary>
    public static readonly BindableProperty ComposeNewMessageCommandProperty = BindableProperty.Create(nameof(ComposeNewMessageCommand), typeof(ICommand), typeof(ConversationsEmptyDisplay));

    public ConversationsEmptyDisplay()
	{
		InitializeComponent();
	}

	public ICommand ComposeNewMessageCommand
	{
		// Goes through the bindable property store so that data bindings see changes.
		get => (ICommand)GetValue(ComposeNewMessageCommandProperty);
        set => SetValue(ComposeNewMessageCommandProperty, value);
	}
}
