/*
 * Builds, in code, the view for one media label: a tappable stack of five offset photo frames, a
 * round gallery button and a bold two-line name, arranged in a two-row grid inside an effects
 * view. Each view binds to its item's Key, Photos, IsGalleryButton and PhotosSelectedCommand. The
 * gallery button instead takes its command from the page view model. Resources are looked up in
 * the page first, then in the application.
 */
using CommunityToolkit.Maui.Behaviors;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared
{
    /// <summary>
    /// Page on which newly added media is grouped under labels. Each label is shown as a stack of its
    /// photos, an optional gallery button and the label's name.
    /// </summary>
    public partial class NewMediaLabelsPage : BaseAppPage<INewMediaLabelsPageViewModel>
    {
        private const int StackedPhotoCount = 5;
        /// <summary>
        /// Each frame is shifted this far right and down from the one before it, so frame 4 sits 16
        /// units from frame 0.
        /// </summary>
        private const double StackedPhotoOffset = 4d;

        /// <summary>
        /// Creates the template used for one media label.
        /// </summary>
        private DataTemplate CreateMediaLabelTemplate()
        {
            // The factory runs for each item the template realises, so every item gets its own
            // views, gesture recognizer and behaviors.
            return new DataTemplate(CreateMediaLabelView);
        }

        private View CreateMediaLabelView()
        {
            var photoStack = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Start
            };

            var photosTap = new TapGestureRecognizer();
            // Both bindings resolve against the item, so a tap anywhere on the stack hands the
            // label's Key to that item's own PhotosSelectedCommand.
            photosTap.SetBinding(TapGestureRecognizer.CommandProperty, "PhotosSelectedCommand");
            photosTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Key");
            photoStack.GestureRecognizers.Add(photosTap);

            // Frames are added in index order, so later frames draw above earlier ones and the
            // most shifted frame lies on top.
            for (var index = 0; index < StackedPhotoCount; index++)
            {
                photoStack.Children.Add(CreateStackedPhoto(index));
            }

            var galleryButton = CreateGalleryButton();

            var keyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                MaxLines = 2,
                HeightRequest = 46,
                FontAttributes = FontAttributes.Bold
            };
            // Row 1 is the auto-height row under the fixed 105-unit photo row. The photo stack and
            // gallery button set no row, so they share row 0.
            Grid.SetRow(keyLabel, 1);
            keyLabel.SetBinding(Label.TextProperty, "Key");

            var content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(105)),
                    new RowDefinition(GridLength.Auto)
                },
                Padding = new Thickness(0, 12)
            };
            content.Children.Add(photoStack);
            content.Children.Add(galleryButton);
            content.Children.Add(keyLabel);

            return new SfEffectsView
            {
                Content = content
            };
        }

        private View CreateStackedPhoto(int index)
        {
            // For example, index 2 gives an offset of 8 on both axes.
            var offset = index * StackedPhotoOffset;

            var photo = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 80,
                WidthRequest = 60,
                Margin = new Thickness(6)
            };
            // The index picks the photo, so frame 0 shows the PrimaryImageSource of Photos[0] and
            // frame 4 that of Photos[4].
            photo.SetBinding(Image.SourceProperty, $"Photos[{index}].PrimaryImageSource");

            var shadow = new Shadow();
            shadow.SetValue(Shadow.BrushProperty, FindResource("PrimaryBlue"));

            var photoFrame = new Border
            {
                TranslationX = offset,
                TranslationY = offset,
                BackgroundColor = Colors.Transparent,
                Shadow = shadow,
                Content = photo
            };
            // With PositionProportional, the 0.5 position values centre the frame in the stack,
            // while the 80 by 80 size stays absolute. The translation set above then moves it off
            // centre.
            AbsoluteLayout.SetLayoutBounds(photoFrame, new Rect(0.5, 0.5, 80, 80));
            AbsoluteLayout.SetLayoutFlags(photoFrame, AbsoluteLayoutFlags.PositionProportional);

            return photoFrame;
        }

        private View CreateGalleryButton()
        {
            var tint = new IconTintColorBehavior();
            tint.SetValue(IconTintColorBehavior.TintColorProperty, FindResource("PrimaryBlue"));

            var galleryIcon = new Image
            {
                Source = ImageSource.FromFile("ic_gallery.png"),
                WidthRequest = 16,
                HeightRequest = 16
            };
            galleryIcon.Behaviors.Add(tint);

            var galleryCircle = new Border
            {
                WidthRequest = 40,
                HeightRequest = 40,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) },
                BackgroundColor = Color.FromArgb("#80FFFFFF"),
                Content = galleryIcon
            };

            var galleryEffects = new SfEffectsView
            {
                Content = galleryCircle
            };
            galleryEffects.SetBinding(SfEffectsView.TouchUpCommandParameterProperty, "Key");
            // The command comes from the nearest ancestor whose binding context is an
            // INewMediaLabelsPageViewModel. The parameter still binds to the item, so ShowGalley
            // receives the label's Key on touch up.
            galleryEffects.SetBinding(
                SfEffectsView.TouchUpCommandProperty,
                new Binding(
                    "ShowGalley",
                    source: new RelativeBindingSource(
                        RelativeBindingSourceMode.FindAncestorBindingContext,
                        typeof(INewMediaLabelsPageViewModel))));

            var galleryBorder = new Border
            {
                BackgroundColor = Colors.Transparent,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(20) },
                Content = galleryEffects
            };

            // The 80-unit left padding moves the circle right of the centre line, over the photo
            // stack in row 0.
            var galleryButton = new Grid
            {
                Padding = new Thickness(80, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // The button appears only for items whose IsGalleryButton is true.
            galleryButton.SetBinding(IsVisibleProperty, "IsGalleryButton");
            galleryButton.Children.Add(galleryBorder);

            return galleryButton;
        }

        private object FindResource(string key)
        {
            // The page's own resources take precedence over application-wide ones.
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // If the key is found in neither place, or there is no current application, this
            // returns null, so the shadow brush or tint color is set to null.
            return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
        }
    }
}
