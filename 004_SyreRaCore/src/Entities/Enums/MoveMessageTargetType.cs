/*
 * Its only member, New, is 0.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MoveMessageTargetType
{
    New
}
