/*
 * Date format choices; each Description holds a .NET custom format string, and Default has none.
 */
using System.ComponentModel;

namespace SyreRa.UI.Entities.Enums
{
    public enum DateFormat
    {
        Default,
        [Description("ddd, MMM dd, yyyy")]
        Format1,
        [Description("ddd, dd MMM yyyy")]
        Format2,
        UnitTestFormat = 999999999,
    }
}
