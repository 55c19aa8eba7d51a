namespace SyreRa.Core.Entities.Enums;

public enum UserType
{
    Contractor,
    Partner,
    Client,
    CBUser,
    ContractorUser,
    PartnerUser,
    External,
    Customer,
    Subcontractor,
    ClearUpdates,
    TradePartner,
    PartnerAccount,
    None,
    Internal,
    FromBelroVik,
    Physical,
    CeSyreRa,
    Vendor,
    Trade,
    Employee,
    Sub,
    TeamMember,
    ProjectTeamMember,
    Subprofessional,
    Company,
    Unknown,
    // The conversation menus' names for a client and a trade partner.
    Homeowner = Client,
    Professional = Partner,
    // Project info's name for the contractor's users, to whom it shows the project's clients.
    Owner = Contractor,
    // The change order's name for the client who approves and pays it.
    OwnerOrConsumer = Client,
    // The contractor's users as the schedule, its assignees, change orders and warranties name them.
    Builder = Contractor
}
