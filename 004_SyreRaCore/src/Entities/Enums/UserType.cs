namespace SyreRa.Core.Entities.Enums;

public enum UserType
{
    Contractor,
    Partner,
    Client,
    Builder,
    CBUser,
    ContractorUser,
    PartnerUser,
    External,
    Customer,
    Subcontractor,
    ClearUpdates,
    Owner,
    TradePartner,
    PartnerAccount,
    None,
    Internal,
    FromBelroVik,
    Physical,
    CeSyreRa,
    Vendor,
    OwnerOrConsumer,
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
    Professional = Partner
}
