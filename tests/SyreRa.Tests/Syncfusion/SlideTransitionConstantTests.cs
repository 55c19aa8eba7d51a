/*
 * Checks SlideTransitionConstant.IsValidTransitionSubtype: Up is accepted for Push but not for
 * Cover, and None is accepted for Zoom.
 */
using Syncfusion.Presentation;
using Syncfusion.Presentation.SlideTransition;

namespace SyreRa.Tests.Syncfusion;

public class SlideTransitionConstantTests
{
    [Fact]
    public void AnOptionIsValidOnlyForTheEffectsThatListItButNoneIsValidForAll()
    {
        Assert.True(SlideTransitionConstant.IsValidTransitionSubtype(TransitionEffect.Push, TransitionEffectOption.Up));
        Assert.False(SlideTransitionConstant.IsValidTransitionSubtype(TransitionEffect.Cover, TransitionEffectOption.Up));
        Assert.True(SlideTransitionConstant.IsValidTransitionSubtype(TransitionEffect.Zoom, TransitionEffectOption.None));
    }
}
