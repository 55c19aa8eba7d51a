/*
 * Builds an accordion list cell around an expander and animates it. On construction, the border
 * strips beside the expander fade from the bottom strip's current color: the top strip to
 * transparent and the bottom strip to the "Color26" resource. When the expanded state changes, the
 * header arrow rotates. Tapping scales the content in or out.
 */
using System;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Maui.Views;
using SyreRa.Components.Extensions;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace SyreRa.Components.Accordion;

public partial class AccordionItemDisplay : ViewCell
{
    #region    -------------  Properties, Indexers  ------------

    /// <summary>
    /// Declared as a bindable property so the command can be set through bindings. It defaults to
    /// null.
    /// </summary>
    public static readonly BindableProperty LeafTappedCommandProperty =
        BindableProperty.Create(nameof(LeafTappedCommand), typeof(System.Windows.Input.ICommand),
            typeof(AccordionItemDisplay), null);

    public System.Windows.Input.ICommand LeafTappedCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(LeafTappedCommandProperty);
        set => SetValue(LeafTappedCommandProperty, value);
    }

    #endregion
    #region    ----------------  Constructors  ----------------

    public AccordionItemDisplay()
    {
        InitializeComponent();

        #region Border animation

        // The expander's parent must be a Grid whose children at index 0 and 2 are BoxViews, or
        // these casts throw.
        var grid = (Grid)CellExpander.Parent;
        var contentTopBorder = (BoxView)grid.Children[0];
        var contentBottomBorder = (BoxView)grid.Children[2];
        var borderColor = contentBottomBorder.BackgroundColor;

        // Stops any color animation already running on the strips before new ones start.
        contentBottomBorder.CancelColorTo();
        contentTopBorder.CancelColorTo();

        contentTopBorder.ColorTo(borderColor, Colors.Transparent, color => contentTopBorder.BackgroundColor = color, 450);
        contentBottomBorder.ColorTo(borderColor, (Color)Application.Current.Resources["Color26"],
            color => contentBottomBorder.BackgroundColor = color, 450);

        #endregion Border animation
    }

    /// <summary>
    /// Method triggered when user tap on parent 
    /// </summary>
    public async void OnExpanderPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "IsExpanded")
        {
            var expander = (Expander)sender;
            var header = expander.Header as SfEffectsView;
            // Null-conditional steps mean a header without a Grid or an "ArrowImage" child yields
            // null, so nothing rotates.
            var arrow = (header?.Children[0] as Grid)?.Children.FirstOrDefault(c => c.AutomationId == "ArrowImage");

            if (arrow is Microsoft.Maui.Controls.Image image)
            {
                // Expanded turns the arrow to 180 degrees and collapsed returns it to 0, over 250
                // ms.
                var rotationAngle = expander.IsExpanded ? 180 : 0;
                await image.RotateTo(rotationAngle, 250, Easing.Linear);
            }
        }
    }

    /// <summary>
    /// Method to add animation when expander is triggered
    /// </summary>
    private async void OnExpanderTapped(object sender, TappedEventArgs e)
    {
        var expander = (Expander)sender;

        // Uses IsExpanded as it reads at tap time. True shrinks the content to 0 over 350 ms;
        // false grows it to full size over 450 ms.
        if (expander.IsExpanded)
            await expander.Content.ScaleTo(0, 350, Easing.CubicOut);
        else
            await expander.Content.ScaleTo(1, 450, Easing.CubicIn);
    }

    #endregion  -----------  Constructors  --------------
}
