/*
 * Eleven feature switches, numbered from TimeClock at 0 to SelectionsApproval at 10. Each name,
 * including the selection phases, is a separate value, and the default is TimeClock.
 */
namespace SyreRa.Core.Entities.Enums;

public enum FeatureType
{
    TimeClock,
    CEOReport,
    AgencyChatMessage,
    DirectCommunicationToContractor,
    RequestForInformation,
    EnableClientLoginAccess,
    Submittals,
    SelectionsPhase1,
    InitialSelectionsPhase2,
    ChangeOrders,
    SelectionsApproval
}
