/*
 * Bit flags; each Auto member ORs Balanced (4) with Primary (1) or Decoration (2), giving 5 and 6.
 */
namespace SyreRa.Components.Enums;

using System;

[Flags]
public enum RowDisplayTextBalance
{
    Primary = 1,
    Decoration = 2,
    Balanced = 4,
    BalancedPrimaryAuto = Balanced | Primary,
    BalancedDecorationAuto = Balanced | Decoration,
}
