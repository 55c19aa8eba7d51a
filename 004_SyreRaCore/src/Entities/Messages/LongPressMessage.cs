/*
 * Declares an empty class with no members; only its type carries meaning.
 */
namespace SyreRa.Core.Entities.Messages
{
    public class LongPressMessage
    {
    }
}
