/*
 * Message targets: Project at 0 and Message at 1.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MessageEntityType
{
    Project,
    Message
}
