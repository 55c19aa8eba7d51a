/*
 * Registers AutoMapper maps between core contact, list, budget and purchase order entities and the
 * UI display models, then builds an IMapper from them and publishes it through Mapper. Initialize
 * must run before Mapper is used, and Reset sets it back to null. The contact maps depend on each
 * other: the FullContact maps fill address, emails and phone numbers in AfterMap by calling the
 * mapper again, using the address and phone maps registered in the same configuration.
 */
using System.Collections.Generic;
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.Core.Entities.Interfaces.Mapping;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using Microsoft.Extensions.Logging;

namespace SyreRa.UI.Entities.Mapping
{
    public class Automap: IAutomap
    {

        /// <summary>
        /// Null until Initialize runs, and null again after Reset; the private setter leaves those
        /// two methods as the only writers.
        /// </summary>
        public IMapper Mapper
        {
            get;
            private set;
        }
        /// <summary>
        /// Maps are added to the caller's cfg, so any maps already registered on it also end up in
        /// the built mapper.
        /// </summary>
        public void Initialize(MapperConfigurationExpression cfg)
        {
            // ReverseMap registers both directions, which the phone list conversions in both
            // FullContact AfterMaps rely on.
            cfg.CreateMap<Core.Entities.Shared.ContactPhoneNumber, PhoneNumberDisplayModel>().ReverseMap();
            // The contact type fields have different source names, so they are mapped explicitly;
            // address, both emails and phone numbers are ignored and keep whatever the destination
            // already holds.
            cfg.CreateMap<ContactWithDetails, FullContactDisplayModel>()
                .ForMember(dest => dest.ContactTypeId, src => src.MapFrom(x => x.ContractorContactTypeId))
                .ForMember(dest => dest.ContactTypeName, src => src.MapFrom(x => x.ContractorContactTypeName))
                .ForMember(dest => dest.Address, src => src.Ignore())
                .ForMember(dest => dest.PrimaryEmail, src => src.Ignore())
                .ForMember(dest => dest.SecondaryEmail, src => src.Ignore())
                .ForMember(dest => dest.PhoneNumbers, src => src.Ignore());

            // Uses the same member rules as the display model map above, so a ContactWithDetails
            // gives the same fields whichever target type is requested.
            cfg.CreateMap<ContactWithDetails, Core.Entities.DataTransfer.FullContact>()
                .ForMember(dest => dest.ContactTypeId, src => src.MapFrom(x => x.ContractorContactTypeId))
                .ForMember(dest => dest.ContactTypeName, src => src.MapFrom(x => x.ContractorContactTypeName))
                .ForMember(dest => dest.Address, src => src.Ignore())
                .ForMember(dest => dest.PrimaryEmail, src => src.Ignore())
                .ForMember(dest => dest.SecondaryEmail, src => src.Ignore())
                .ForMember(dest => dest.PhoneNumbers, src => src.Ignore());

            // AfterMap runs after the member-by-member copy, so the values set here overwrite
            // anything that copy produced for these four members.
            cfg.CreateMap<FullContactDisplayModel, Core.Entities.DataTransfer.FullContact>()
                .AfterMap((src, dest, context) =>
                {
                    // Nested conversion through context.Mapper uses the AddressDisplayModel to
                    // Address map registered below in this same configuration.
                    dest.Address = context.Mapper.Map<Core.Entities.Responses.Contacts.Address>(src.Address);
                    dest.PrimaryEmail = src.PrimaryEmail;
                    dest.SecondaryEmail = src.SecondaryEmail;
                    dest.PhoneNumbers = context.Mapper.Map<List<Core.Entities.Shared.ContactPhoneNumber>>(src.PhoneNumbers);
                });

            // This is the reverse of the map above. PhoneNumbers is filled into the model's own
            // ObservableRangeCollection, the one the screen observes.
            cfg.CreateMap<Core.Entities.DataTransfer.FullContact, FullContactDisplayModel>()
                .AfterMap((src, dest, context) =>
                {
                    dest.Address = context.Mapper.Map<AddressDisplayModel>(src.Address);
                    dest.PrimaryEmail = src.PrimaryEmail;
                    dest.SecondaryEmail = src.SecondaryEmail;
                    // The new list replaces the contents of the existing collection rather than
                    // assigning a new one, so dest.PhoneNumbers must already exist on the
                    // destination.
                    dest.PhoneNumbers.ReplaceRange(context.Mapper.Map<List<PhoneNumberDisplayModel>>(src.PhoneNumbers));
                });

           
            // Renames ItemId to TypeId and ItemText to Description; the next map does the
            // opposite, e.g. ItemId 5 with ItemText "Open" becomes TypeId 5 with Description
            // "Open".
            cfg.CreateMap<Core.Entities.Responses.GenericListItem,Components.DisplayModels.SelectableItemDisplayModel>()
                .ForMember(dest => dest.TypeId, opts => opts.MapFrom(src => src.ItemId))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.ItemText));
            cfg.CreateMap<Components.DisplayModels.SelectableItemDisplayModel, Core.Entities.Responses.GenericListItem>()
                .ForMember(dest => dest.ItemId, opts => opts.MapFrom(src => src.TypeId))
                .ForMember(dest => dest.ItemText, opts => opts.MapFrom(src => src.Description));

            // Both directions are used by the FullContact AfterMaps to convert the nested address.
            cfg.CreateMap<AddressDisplayModel, Core.Entities.Responses.Contacts.Address>().ReverseMap();
            // Each selectable item is reduced to its TypeId, e.g. a LeadStage with TypeId 3 gives
            // LeadStageId 3.
            cfg.CreateMap<ContactOpportunityDisplayModel, Core.Entities.Responses.Contacts.ContactOpportunity>()
                .ForMember(dest => dest.LeadStageId, opts => opts.MapFrom(src => src.LeadStage.TypeId))
                .ForMember(dest => dest.LeadSourceId, opts => opts.MapFrom(src => src.LeadSource.TypeId))
                .ForMember(dest => dest.OwnedByUserId, opts => opts.MapFrom(src => src.Owner.TypeId))
                .ForMember(dest => dest.ProjectTypeId, opts => opts.MapFrom(src => src.ProjectType.TypeId))
                .ForMember(dest => dest.AssociatedProject, opts => opts.MapFrom(src => src.OpportunityProject))
                .ForMember(dest => dest.LeadRatingId, opts => opts.MapFrom(src => src.LeadRating.TypeId));

            // ForPath writes into the nested item's TypeId, so the other fields of those items,
            // such as Description, are not filled by this map.
            cfg.CreateMap<Core.Entities.Responses.Contacts.ContactOpportunity, ContactOpportunityDisplayModel>()
                .ForPath(dest => dest.LeadStage.TypeId, opts => opts.MapFrom(src => src.LeadStageId))
                .ForPath(dest => dest.LeadSource.TypeId, opts => opts.MapFrom(src => src.LeadSourceId))
                .ForPath(dest => dest.Owner.TypeId, opts => opts.MapFrom(src => src.OwnedByUserId))
                .ForPath(dest => dest.ProjectType.TypeId, opts => opts.MapFrom(src => src.ProjectTypeId))
                .ForPath(dest => dest.OpportunityProject, opts => opts.MapFrom(src => src.AssociatedProject))
                .ForPath(dest => dest.LeadRating.TypeId, opts => opts.MapFrom(src => src.LeadRatingId))
                .ForMember(dest => dest.SaleProbablity, opts => opts.MapFrom(src => src.SaleProbability));

            // Map between BudgetActual and BudgetActualDisplayModel with explicit matching
            cfg.CreateMap<Core.Entities.Responses.Projects.Financials.BudgetActual, BudgetActualDisplayModel>()
                .ForMember(dest => dest.CostType, opts => opts.MapFrom(src => src.CostTypeDisplayName))
                .ForMember(dest => dest.ReferenceNumber, opts => opts.MapFrom(src => src.AccountingSystemDocumentNumber))
                .ForMember(dest => dest.VendorName, opts => opts.MapFrom(src => src.AccountingSystemVendorName));

            // Mirrors the map above with source and destination members swapped, so a round trip
            // keeps cost type, document number and vendor name.
            cfg.CreateMap<BudgetActualDisplayModel, Core.Entities.Responses.Projects.Financials.BudgetActual>()
                .ForMember(dest => dest.CostTypeDisplayName, opts => opts.MapFrom(src => src.CostType))
                .ForMember(dest => dest.AccountingSystemDocumentNumber, opts => opts.MapFrom(src => src.ReferenceNumber))
                .ForMember(dest => dest.AccountingSystemVendorName, opts => opts.MapFrom(src => src.VendorName));

            // Map between PurchaseOrderDetails and PurchaseOrderBasicInfo
            cfg.CreateMap<PurchaseOrderDetails, PurchaseOrderBasicInfo>();

            // The configuration takes a snapshot of every map registered on cfg so far, so any new
            // CreateMap must be added above this line. Each call to Initialize replaces Mapper
            // with a fresh instance. AutoMapper 14.0.0's constructor takes the expression alone.
            var config = new MapperConfiguration(cfg);
            Mapper = config.CreateMapper();

        }

        /// <summary>
        /// After this call Mapper is null, so callers must run Initialize again before mapping.
        /// </summary>
        public void Reset()
        {
            Mapper = null;
        }
    }
}
