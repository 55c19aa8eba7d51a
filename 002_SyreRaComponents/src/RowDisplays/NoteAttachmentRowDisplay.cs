/*
 * Builds a tappable header and a hidden list below it, once, in the constructor. The header's
 * image and labels bind to this control's own properties, so they do not depend on the
 * BindingContext. The list is a bindable layout: the property-changed callbacks of
 * NoteExpandableGridContent and MainDataTemplate pass their values straight to it. A tap on the
 * header runs the command first and then flips the list's visibility.
 */
using System.Collections;
using System.Windows.Input;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// Notes and attachments row: MainImageSource and PrimaryText with FileCommentsUploadDisplay,
/// and a disclosure arrow in DisclosureIconColor. Tapping the row runs FileCommentsUpload and
/// opens or closes the list of NoteExpandableGridContent shown through MainDataTemplate.
/// </summary>
public class NoteAttachmentRowDisplay : ContentView
{
    public static readonly BindableProperty PrimaryTextProperty = BindableProperty.Create(nameof(PrimaryText), typeof(string), typeof(NoteAttachmentRowDisplay));
    public static readonly BindableProperty MainImageSourceProperty = BindableProperty.Create(nameof(MainImageSource), typeof(ImageSource), typeof(NoteAttachmentRowDisplay));
    public static readonly BindableProperty FileCommentsUploadProperty = BindableProperty.Create(nameof(FileCommentsUpload), typeof(ICommand), typeof(NoteAttachmentRowDisplay));
    public static readonly BindableProperty FileCommentsUploadDisplayProperty = BindableProperty.Create(nameof(FileCommentsUploadDisplay), typeof(string), typeof(NoteAttachmentRowDisplay));
    /// <summary>
    /// The callback writes to _expandableContent. Instance field initializers run before any
    /// property can change, so the field is already set when this runs.
    /// </summary>
    public static readonly BindableProperty NoteExpandableGridContentProperty = BindableProperty.Create(nameof(NoteExpandableGridContent), typeof(IEnumerable), typeof(NoteAttachmentRowDisplay), null,
        propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemsSource(((NoteAttachmentRowDisplay)bindable)._expandableContent, (IEnumerable)newValue));
    public static readonly BindableProperty MainDataTemplateProperty = BindableProperty.Create(nameof(MainDataTemplate), typeof(DataTemplate), typeof(NoteAttachmentRowDisplay), null,
        propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemTemplate(((NoteAttachmentRowDisplay)bindable)._expandableContent, (DataTemplate)newValue));
    public static readonly BindableProperty DisclosureIconColorProperty = BindableProperty.Create(nameof(DisclosureIconColor), typeof(Color), typeof(NoteAttachmentRowDisplay));

    /// <summary>
    /// Starts hidden. Only the header's tap handler changes IsVisible after that.
    /// </summary>
    private readonly VerticalStackLayout _expandableContent = new() { IsVisible = false };

    public NoteAttachmentRowDisplay()
    {
        var image = new Microsoft.Maui.Controls.Image { WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(16, 0, 10, 0), VerticalOptions = LayoutOptions.Center };
        // The binding's source is the control itself, so a parent's BindingContext does not affect
        // it.
        image.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding(nameof(MainImageSource), source: this));
        var primary = new Label { VerticalOptions = LayoutOptions.Center };
        primary.SetBinding(Label.TextProperty, new Binding(nameof(PrimaryText), source: this));
        var uploadDisplay = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(8, 0) };
        uploadDisplay.SetBinding(Label.TextProperty, new Binding(nameof(FileCommentsUploadDisplay), source: this));
        var disclosure = new Label { Text = "\u203A", FontSize = 20, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 16, 0) };
        disclosure.SetBinding(Label.TextColorProperty, new Binding(nameof(DisclosureIconColor), source: this));

        // Each Auto column takes the width of its own content and the Star column takes what is
        // left. A long upload text therefore narrows the primary text, not the arrow.
        var header = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) } };
        header.Add(image, 0);
        header.Add(primary, 1);
        header.Add(uploadDisplay, 2);
        header.Add(disclosure, 3);

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // The command gets a null parameter. The list toggles even when the command is null or
            // CanExecute returns false.
            if (FileCommentsUpload?.CanExecute(null) == true) FileCommentsUpload.Execute(null);
            _expandableContent.IsVisible = !_expandableContent.IsVisible;
        };
        // Only the header has the recognizer, so taps on expanded items do not collapse the list.
        header.GestureRecognizers.Add(tap);

        Content = new VerticalStackLayout { Children = { header, _expandableContent } };
    }

    public string PrimaryText { get => (string)GetValue(PrimaryTextProperty); set => SetValue(PrimaryTextProperty, value); }
    public ImageSource MainImageSource { get => (ImageSource)GetValue(MainImageSourceProperty); set => SetValue(MainImageSourceProperty, value); }
    public ICommand FileCommentsUpload { get => (ICommand)GetValue(FileCommentsUploadProperty); set => SetValue(FileCommentsUploadProperty, value); }
    public string FileCommentsUploadDisplay { get => (string)GetValue(FileCommentsUploadDisplayProperty); set => SetValue(FileCommentsUploadDisplayProperty, value); }
    public IEnumerable NoteExpandableGridContent { get => (IEnumerable)GetValue(NoteExpandableGridContentProperty); set => SetValue(NoteExpandableGridContentProperty, value); }
    public DataTemplate MainDataTemplate { get => (DataTemplate)GetValue(MainDataTemplateProperty); set => SetValue(MainDataTemplateProperty, value); }
    public Color DisclosureIconColor { get => (Color)GetValue(DisclosureIconColorProperty); set => SetValue(DisclosureIconColorProperty, value); }
}
