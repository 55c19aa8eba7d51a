using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.DisplayModels.Communications;

namespace SyreRa.UI.Behaviors;

/// <summary>
/// Turns the carousel's swiping off while its image is zoomed in and on again when it is zoomed
/// out, as IsCarouselViewSwipingMessage reports it.
/// </summary>
public class CarouselZoomHandlingBehavior : Behavior<CarouselView>
{
    private CarouselView _carouselView;

    protected override void OnAttachedTo(CarouselView bindable)
    {
        base.OnAttachedTo(bindable);
        _carouselView = bindable;
        WeakReferenceMessenger.Default.Register<IsCarouselViewSwipingMessage>(this, (_, message) => SetSwiping(message.Value));
    }

    protected override void OnDetachingFrom(CarouselView bindable)
    {
        WeakReferenceMessenger.Default.Unregister<IsCarouselViewSwipingMessage>(this);
        _carouselView = null;
        base.OnDetachingFrom(bindable);
    }

    /// <summary>
    /// The page binds IsSwipeEnabled to its display model, so the model takes the change.
    /// </summary>
    private void SetSwiping(bool isSwipeEnabled)
    {
        if (_carouselView?.BindingContext is ImageCarouselDisplayModel displayModel)
            displayModel.IsSwipeEnabled = isSwipeEnabled;
        else if (_carouselView != null)
            _carouselView.IsSwipeEnabled = isSwipeEnabled;
    }
}
