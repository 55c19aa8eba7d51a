namespace SyreRa.Core.Entities.Enums;

public enum PredecessorType
{
    FinishToStart
}
