/*
 * The four start/finish links between tasks, numbered from StartToStart at 0.
 */
namespace SyreRa.Core.Entities.Enums;

public enum PredecessorType
{
    StartToStart,
    StartToFinish,
    FinishToStart,
    FinishToFinish
}
