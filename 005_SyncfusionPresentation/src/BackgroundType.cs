/*
 * Background kinds stored as sbyte; the values are explicit, so Themed is 1 and OwnBackground 2
 * despite the listing order.
 */
namespace Syncfusion.Presentation
{
    internal enum BackgroundType : sbyte
    {
        NotDefined                          = 0,
        OwnBackground                       = 2,
        Themed                              = 1
    }

}
