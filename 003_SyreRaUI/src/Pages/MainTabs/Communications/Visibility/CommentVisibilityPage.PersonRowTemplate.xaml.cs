/*
 * Builds, in code, the row cell for a list of people on the comment visibility page. Each call to
 * LoadDataTemplate creates a fresh 64-unit-high ViewCell whose grid has two columns: a 45x45
 * rounded avatar box in the auto-sized first column, and the person's FullName in the star column.
 * The avatar box stacks a placeholder text label and a cached image, and both are bound to
 * HasProfilePic. Colors, styles and converters come from FindResource, which checks the root
 * element's resources before the application's.
 */
#nullable disable

namespace SyreRa.UI.Pages.MainTabs.Communications.Visibility;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using FFImageLoading.Cache;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;
using SyreRa.UI.Pages;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

public partial class CommentVisibilityPage : global::SyreRa.UI.Pages.BaseAppPage<global::SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility.ICommentVisibilityPageViewModel>
{
        private sealed partial class gp
        {
            internal object LoadDataTemplate() {
              var label = new Microsoft.Maui.Controls.Label();
              label.StyleId = "PlaceholderTextLabel";
              var image = new FFImageLoading.Maui.CachedImage();
              image.StyleId = "MainImage";
              var absoluteLayout = new Microsoft.Maui.Controls.AbsoluteLayout();
              var border = new Microsoft.Maui.Controls.Border();
              var label1 = new Microsoft.Maui.Controls.Label();
              var grid = new Microsoft.Maui.Controls.Grid();
              var viewCell = new Microsoft.Maui.Controls.ViewCell();

              // Each call gives its cell its own name scope, so the two named avatar elements can
              // be found within a row without names colliding across rows.
              var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
              Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(viewCell, nameScope);
              ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("PlaceholderTextLabel", label);
              ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("MainImage", image);

              viewCell.Height = 64;

              grid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star));
              // FindResource returns null for a missing key, and the as-cast then leaves the color
              // null rather than throwing.
              grid.BackgroundColor = FindResource("Color10") as Color;

              border.StrokeShape = new RoundRectangle {
                CornerRadius = new CornerRadius(4, 4, 4, 4)
              };
              Grid.SetColumn(border, 0);
              border.HeightRequest = 45;
              border.BackgroundColor = FindResource("Gray25") as Color;
              border.Padding = new Thickness(0);
              // The 9 top and 7 bottom margins plus the 45-unit height take 61 of the 64-unit
              // cell, and Start alignment pins the box to the top.
              border.Margin = new Thickness(19, 9, 0, 7);
              border.MinimumHeightRequest = 45;
              border.MinimumWidthRequest = 45;
              border.VerticalOptions = LayoutOptions.Start;
              border.WidthRequest = 45;

              // Matching the border's 45x45 size gives the absolute layout a fixed area for the
              // proportional bounds below.
              absoluteLayout.HeightRequest = 45;
              absoluteLayout.WidthRequest = 45;
              absoluteLayout.MinimumHeightRequest = 45;
              absoluteLayout.MinimumWidthRequest = 45;

              // With PositionProportional, 0.5,0.5 centers the label, and -1 width and height mean
              // auto-size, so the AvatarText keeps its measured size.
              AbsoluteLayout.SetLayoutBounds(label, new Rect(0.5, 0.5, -1, -1));
              AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
              label.BackgroundColor = Colors.Transparent;
              // The label and the image bind the same HasProfilePic value through different
              // converters, so which of them shows depends on those converters.
              label.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePic", converter: FindResource("BoolToInvertBool") as IValueConverter));
              label.SetBinding(Label.TextProperty, new Binding("AvatarText"));
              label.Style = FindResource("Typo35") as Style;
              label.VerticalOptions = LayoutOptions.Center;
              label.VerticalTextAlignment = TextAlignment.Center;
              absoluteLayout.Children.Add(label);

              // With flags set to All, 0,0,1,1 means full width and height, so the image covers
              // the whole box, drawn above the label that was added before it.
              AbsoluteLayout.SetLayoutBounds(image, new Rect(0, 0, 1, 1));
              AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
              image.BackgroundColor = Colors.Transparent;
              image.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePic", converter: FindResource("NullableBoolToBool") as IValueConverter));
              image.SetBinding(CachedImage.SourceProperty, new Binding("PhotoName"));
              image.SetValue(CachedImage.AspectProperty, Aspect.AspectFill);
              // Memory-only caching, no downsampling and a 50 ms loading delay govern how the
              // image named by PhotoName is fetched and kept.
              image.SetValue(CachedImage.CacheTypeProperty, CacheType.Memory);
              image.SetValue(CachedImage.DownsampleToViewSizeProperty, false);
              image.SetValue(CachedImage.LoadingDelayProperty, 50);
              // Placeholders also receive the transformations, and all four corners are rounded by
              // 8 through an entry appended to the image's existing transformation list.
              image.SetValue(CachedImage.TransformPlaceholdersProperty, true);
              ((global::System.Collections.Generic.List<global::FFImageLoading.Work.ITransformation>)image.GetValue(CachedImage.TransformationsProperty)).Add(new CornersTransformation {
                CornersTransformType = CornerTransformType.AllRounded,
                TopRightCornerSize = 8,
                TopLeftCornerSize = 8,
                BottomRightCornerSize = 8,
                BottomLeftCornerSize = 8
              });
              absoluteLayout.Children.Add(image);

              border.Content = absoluteLayout;
              grid.Children.Add(border);

              // In the star column, this label takes whatever width the avatar column leaves, with
              // a 16-unit gap from the avatar.
              Grid.SetColumn(label1, 1);
              label1.SetBinding(Label.TextProperty, new Binding("FullName"));
              label1.Style = FindResource("Typo08") as Style;
              label1.VerticalOptions = LayoutOptions.Center;
              label1.Margin = new Thickness(16, 0, 0, 0);
              grid.Children.Add(label1);

              // The grid becomes the cell's only view, and the returned cell is the content for
              // one row.
              viewCell.View = grid;
              return viewCell;
            }

            /// <summary>
            /// Checks the root's resources only when root is a VisualElement, then the current
            /// application's, and returns null when neither has the key or no application exists;
            /// callers cast with as, so a value of the wrong type also ends up null.
            /// </summary>
            private object FindResource(string key)
            {
              if (root is VisualElement element && element.Resources.TryGetValue(key, out var pageValue))
                return pageValue;
              if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
              return null;
            }
        }

}
