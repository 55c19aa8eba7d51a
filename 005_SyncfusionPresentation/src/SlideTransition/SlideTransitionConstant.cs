/*
 * Lookup helpers for slide transitions. One part is a table of which TransitionEffectOption values
 * each TransitionEffect accepts, plus a check against that table. The other part is a set of
 * switch-based converters from short string tokens to the transition enums. The table is rebuilt
 * from scratch on every call, and IsValidTransitionSubtype calls it once per check. The converters
 * share no state and can be called in any order. Each one matches its token exactly and
 * case-sensitively, and anything unmatched, including null, falls to a default: None for most
 * converters, but a real enum value for the eight-direction, in/out and morph converters.
 */
using System;
using System.Collections.Generic;

namespace Syncfusion.Presentation.SlideTransition
{
    internal class SlideTransitionConstant
    {
        /// <summary>
        /// Builds a new dictionary on every call, so a caller can change the returned lists without
        /// affecting later calls. Keys are added with Add, so listing an effect twice throws
        /// ArgumentException whenever this runs. An effect left out here makes
        /// IsValidTransitionSubtype throw for it. List lengths range from a single None up to eight
        /// directions for Window and Page2.
        /// </summary>
        internal static Dictionary<TransitionEffect, List<TransitionEffectOption>> GetTransitionSubTypeDictionary()
        {
            Dictionary<TransitionEffect, List<TransitionEffectOption>> transitionSubTypeDictionary = new Dictionary<TransitionEffect, List<TransitionEffectOption>>();

            transitionSubTypeDictionary.Add(TransitionEffect.Pan, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Cover, new List<TransitionEffectOption>() { TransitionEffectOption.Horizontal, TransitionEffectOption.Vertical });
            transitionSubTypeDictionary.Add(TransitionEffect.Push, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Checker, new List<TransitionEffectOption>() { TransitionEffectOption.Across, TransitionEffectOption.Down});
            // A list holding only None marks an effect that takes no sub-type.
            // IsValidTransitionSubtype accepts None for every effect anyway, so these entries
            // mainly serve to keep the effect present as a key.
            transitionSubTypeDictionary.Add(TransitionEffect.PageCurlDouble, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Checkerboard, new List<TransitionEffectOption>() { TransitionEffectOption.Horizontal, TransitionEffectOption.Vertical });
            transitionSubTypeDictionary.Add(TransitionEffect.Shred, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            // Window accepts all four sides and all four corners. Window1 below accepts Center
            // plus the four corners but no plain sides.
            transitionSubTypeDictionary.Add(TransitionEffect.Window, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down, TransitionEffectOption.LeftUp, TransitionEffectOption.LeftDown, TransitionEffectOption.RightUp, TransitionEffectOption.RightDown });

            transitionSubTypeDictionary.Add(TransitionEffect.Ferris, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Wheel, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Background, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            // Blinds lists None alongside a real option, so both the plain form and ThroughBlack
            // are valid.
            transitionSubTypeDictionary.Add(TransitionEffect.Blinds, new List<TransitionEffectOption>() { TransitionEffectOption.None, TransitionEffectOption.ThroughBlack });
            transitionSubTypeDictionary.Add(TransitionEffect.Uncover, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.PageCurlSingle, new List<TransitionEffectOption>() { TransitionEffectOption.None });

            transitionSubTypeDictionary.Add(TransitionEffect.Split, new List<TransitionEffectOption>() { TransitionEffectOption.Horizontal, TransitionEffectOption.Vertical });
            transitionSubTypeDictionary.Add(TransitionEffect.Vortex, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Honeycomb, new List<TransitionEffectOption>() { TransitionEffectOption.Smoothly, TransitionEffectOption.ThroughBlack });
            transitionSubTypeDictionary.Add(TransitionEffect.FragmentCCW, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });

            transitionSubTypeDictionary.Add(TransitionEffect.Bounce, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Orbit, new List<TransitionEffectOption>() { TransitionEffectOption.None });

            transitionSubTypeDictionary.Add(TransitionEffect.Wind, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });

            // Zoom has four options, pairing In and Out with their bounce variants. Flythrough and
            // Grid further down accept only In and Out.
            transitionSubTypeDictionary.Add(TransitionEffect.Zoom, new List<TransitionEffectOption>() { TransitionEffectOption.In, TransitionEffectOption.Out,TransitionEffectOption.Inbounce, TransitionEffectOption.Outbounce });
            transitionSubTypeDictionary.Add(TransitionEffect.Pull, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Shape, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.RandomBar, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Peel, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Flash, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            // Morph takes the three granularity options that GetMorphValues also converts from
            // text. This table lists them as TransitionEffectOption values, not
            // TransitionMorphOption.
            transitionSubTypeDictionary.Add(TransitionEffect.Morph, new List<TransitionEffectOption>() { TransitionEffectOption.ByObject , TransitionEffectOption.ByWord , TransitionEffectOption.ByChar });
            transitionSubTypeDictionary.Add(TransitionEffect.Box, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Door, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Curtains, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.ShredStripes, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });

            transitionSubTypeDictionary.Add(TransitionEffect.PartingCurtains, new List<TransitionEffectOption>() { TransitionEffectOption.Left , TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Glitter, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Sound, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Page, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Burst, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Ripple, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Cut, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            transitionSubTypeDictionary.Add(TransitionEffect.Comb, new List<TransitionEffectOption>() { TransitionEffectOption.Horizontal, TransitionEffectOption.Vertical });

            // StaticWipe's options each combine a style and a side, giving four single values
            // rather than two separate settings.
            transitionSubTypeDictionary.Add(TransitionEffect.StaticWipe, new List<TransitionEffectOption>() { TransitionEffectOption.SmoothLeft, TransitionEffectOption.SmoothRight, TransitionEffectOption.BlackLeft, TransitionEffectOption.BlackRight });
            transitionSubTypeDictionary.Add(TransitionEffect.Window1, new List<TransitionEffectOption>() { TransitionEffectOption.Center, TransitionEffectOption.RightUp, TransitionEffectOption.RightDown, TransitionEffectOption.LeftUp, TransitionEffectOption.LeftDown });
            transitionSubTypeDictionary.Add(TransitionEffect.Reflection, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down});
            transitionSubTypeDictionary.Add(TransitionEffect.PanoramaLeft, new List<TransitionEffectOption>() { TransitionEffectOption.StripsIn, TransitionEffectOption.StripsOut, TransitionEffectOption.RectangleIn, TransitionEffectOption.RectangleOut});
            transitionSubTypeDictionary.Add(TransitionEffect.ZoomBounce, new List<TransitionEffectOption>() { TransitionEffectOption.HorizontalIn, TransitionEffectOption.HorizontalOut, TransitionEffectOption.VerticalIn, TransitionEffectOption.VerticalOut });
            transitionSubTypeDictionary.Add(TransitionEffect.Shutter, new List<TransitionEffectOption>() { TransitionEffectOption.LeftDown, TransitionEffectOption.LeftUp, TransitionEffectOption.RightDown, TransitionEffectOption.RightUp });
            transitionSubTypeDictionary.Add(TransitionEffect.Glow, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Page2, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down, TransitionEffectOption.RightUp, TransitionEffectOption.RightDown, TransitionEffectOption.LeftUp, TransitionEffectOption.LeftDown });
            transitionSubTypeDictionary.Add(TransitionEffect.Airplane, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Flythrough, new List<TransitionEffectOption>() { TransitionEffectOption.In, TransitionEffectOption.Out });
            transitionSubTypeDictionary.Add(TransitionEffect.Glitter2, new List<TransitionEffectOption>() { TransitionEffectOption.None });
            // Stretch2 uses spoke counts (1, 2, 3, 4, 8) plus a reversed single spoke, six options
            // in all.
            transitionSubTypeDictionary.Add(TransitionEffect.Stretch2, new List<TransitionEffectOption>() { TransitionEffectOption.Spoke1, TransitionEffectOption.Spokes2, TransitionEffectOption.Spokes3, TransitionEffectOption.Spokes4, TransitionEffectOption.Spokes8, TransitionEffectOption.Reverse1Spoke });
            transitionSubTypeDictionary.Add(TransitionEffect.Doorway, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right });
            transitionSubTypeDictionary.Add(TransitionEffect.Plane, new List<TransitionEffectOption>() { TransitionEffectOption.Horizontal, TransitionEffectOption.Vertical });
            transitionSubTypeDictionary.Add(TransitionEffect.Rotate, new List<TransitionEffectOption>() { TransitionEffectOption.Left, TransitionEffectOption.Right, TransitionEffectOption.Up, TransitionEffectOption.Down });
            transitionSubTypeDictionary.Add(TransitionEffect.Grid, new List<TransitionEffectOption>() { TransitionEffectOption.In, TransitionEffectOption.Out});
            return transitionSubTypeDictionary;
        }

        /// <summary>
        /// Returns true when subType is None, or when subType appears in the list mapped to
        /// transition. For example, Push with Up scans Left, Right, Up, finds a match and returns
        /// true. Cover with Left scans Horizontal and Vertical, finds nothing and falls through to
        /// false.
        /// </summary>
        internal static bool IsValidTransitionSubtype(TransitionEffect transition, TransitionEffectOption subType)
        {
            // The dictionary indexer runs before subType is looked at, so a transition that has no
            // entry in the table throws KeyNotFoundException even when subType is None. The whole
            // table is also rebuilt for this single lookup.
            List<TransitionEffectOption> transitionSubTypeList = GetTransitionSubTypeDictionary()[transition];

            // Only values other than None are checked against the list. None is accepted for every
            // effect, including ones such as Pan whose list does not contain it.
            if (subType != TransitionEffectOption.None)
            {
                foreach (TransitionEffectOption option in transitionSubTypeList)
                {
                    // Returns at the first match; the order of the list does not affect the
                    // result.
                    if (option == subType)
                        return true;
                }
            }
            else if (subType == TransitionEffectOption.None)
                return true;

            // Reached only when a non-None subType is absent from the effect's list.
            return false;
        }

        /// <summary>
        /// Maps the three speed tokens. Any other string, including null or a different case such
        /// as "Slow", gives TransitionSpeed.None.
        /// </summary>
        internal static TransitionSpeed GetSlideTransitionSpeedValue(string speed)
        {
            switch(speed)
            {
                case "slow":
                    return TransitionSpeed.Slow;
                    
                case "med":
                    return TransitionSpeed.Medium;
                    
                case "fast":
                    return TransitionSpeed.Fast;
                    
                default:
                    return TransitionSpeed.None;
            }
        }

        /// <summary>
        /// Only "horz" and "vert" are recognized.
        /// </summary>
        internal static Direction GetSlideTransitionDirectionValue(string direction)
        {
            switch (direction)
            {
                case "horz":
                    return Direction.Horizontal;

                case "vert":
                    return Direction.Vertical;

                default:
                    // Unrecognized or null input gives Direction.None rather than throwing.
                    return Direction.None;
            }
        }

        /// <summary>
        /// Accepts the four single-letter side tokens and the four two-letter corner tokens, so "l"
        /// gives Left and "ld" gives LeftDown.
        /// </summary>
        internal static TransitionEightDirectionType GetSlideTransitionEightDirectionValue(string direction)
        {
            switch(direction)
            {
                case "d":
                    return TransitionEightDirectionType.Down;

                case "l":
                    return TransitionEightDirectionType.Left;

                case "r":
                    return TransitionEightDirectionType.Right;

                case "u":
                    return TransitionEightDirectionType.Up;

                case "ld":
                    return TransitionEightDirectionType.LeftDown;

                case "lu":
                    return TransitionEightDirectionType.LeftUp;

                case "rd":
                    return TransitionEightDirectionType.RightDown;

                case "ru":
                    return TransitionEightDirectionType.RightUp;

                // Unlike the side and corner converters, there is no None result here. Unknown
                // input, including null, becomes LeftDown, the same value "ld" produces, so the
                // result alone cannot show whether the token was recognized.
                default:
                    return TransitionEightDirectionType.LeftDown;
            }
        }

        /// <summary>
        /// Uses the same single-letter side tokens as the eight-direction converter, but does not
        /// match corner tokens: "ld" returns None here.
        /// </summary>
        internal static TransitionSideDirectionType GetSideDirectionTransitionValue(string direction)
        {
            switch (direction)
            {
                case "d":
                    return TransitionSideDirectionType.Down;

                case "l":
                    return TransitionSideDirectionType.Left;

                case "r":
                    return TransitionSideDirectionType.Right;

                case "u":
                    return TransitionSideDirectionType.Up;

                default:
                    return TransitionSideDirectionType.None;
            }
        }

        /// <summary>
        /// The counterpart for corners: only the two-letter tokens match, so a side token such as
        /// "l" returns None.
        /// </summary>
        internal static TransitionCornerDirectionType GetCornerDirectionTransitionValue(string direction)
        {
            switch(direction)
            {
                case "ld":
                    return TransitionCornerDirectionType.LeftDown;

                case "lu":
                    return TransitionCornerDirectionType.LeftUp;

                case "rd":
                    return TransitionCornerDirectionType.RightDown;

                case "ru":
                    return TransitionCornerDirectionType.RightUp;

                default:
                    return TransitionCornerDirectionType.None;
            }
        }

        /// <summary>
        /// Only "in" and "out" are recognized.
        /// </summary>
        internal static TransitionInOutDirectionType GetTransitionInOutDirectionValue(string direction)
        {
            switch(direction)
            {
                case "in":
                    return TransitionInOutDirectionType.In;

                case "out":
                    return TransitionInOutDirectionType.Out;

                // Unknown input becomes In, the same result as "in", so a missing or bad token
                // looks like an explicit "in".
                default:
                    return TransitionInOutDirectionType.In;
            }
        }

        /// <summary>
        /// Handles left and right only; "u" and "d" are not matched and return None.
        /// </summary>
        internal static TransitionLeftRightDirectionType GetTransitionLeftRightDirectionValue(string direction)
        {
            switch(direction)
            {
                case "l":
                    return TransitionLeftRightDirectionType.Left;

                case "r":
                    return TransitionLeftRightDirectionType.Right;

                default:
                    return TransitionLeftRightDirectionType.None;
            }
        }

        /// <summary>
        /// Converts the shred pattern token. Only "rectangle" and "strip" match, and anything else,
        /// null included, gives None.
        /// </summary>
        internal static TransitionShredPattern GetTransitionShredPattern(string pattern)
        {
            switch(pattern)
            {
                case "rectangle":
                    return TransitionShredPattern.Rectangle;

                case "strip":
                    return TransitionShredPattern.Strip;

                default:
                    return TransitionShredPattern.None;
            }
        }

        /// <summary>
        /// Only "diamond" and "hexagon" match; any other string gives TransitionPattern.None.
        /// </summary>
        internal static TransitionPattern GetTransitionPattern(string pattern)
        {
            switch(pattern)
            {
                case "diamond":
                    return TransitionPattern.Diamond;

                case "hexagon":
                    return TransitionPattern.Hexagon;

                default:
                    return TransitionPattern.None;
            }
        }

        /// <summary>
        /// The tokens here are camel-case, so "bychar" or "ByChar" do not match and take the
        /// default.
        /// </summary>
        internal static TransitionMorphOption GetMorphValues(string option)
        {
            switch(option)
            {
                case "byChar":
                    return TransitionMorphOption.ByChar;

                case "byObject":
                    return TransitionMorphOption.ByObject;

                case "byWord":
                    return TransitionMorphOption.ByWord;

                // Unknown input becomes ByObject, which cannot be told apart from an explicit
                // "byObject".
                default:
                    return TransitionMorphOption.ByObject;
            }
        }
    }
}
