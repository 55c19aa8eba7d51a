/*
 * Gives comment rows a timestamp, and DateHeaderRow inherits it unchanged.
 */
using System;

namespace SyreRa.Core.Entities.Responses.Comments
{
    public class CommentItem
    {
        public DateTime CommentDateTime { get; set; }
    }

    public sealed class DateHeaderRow : CommentItem
    {
    }
}
