/*
 * Builds the signature-slot lists shown for a document, one list per SignatureSlotListType, by
 * dispatching through a map of provider functions filled in the constructor. GetLists loads the
 * document, resolves the caller's profile from the aggregated profile, and runs one provider per
 * requested type. GetListTypes runs every provider and keeps the types whose lists are non-empty.
 * Each provider filters, orders and converts a document collection into view DTOs, and the
 * empowerment provider alone reads the current user instead of the given profile.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View;

public class SignatureSlotListViewService : BaseService, ISignatureSlotListViewService
{
    /// <summary>
    /// A list type with no entry here makes GetLists and GetList throw KeyNotFoundException from
    /// the dictionary indexer.
    /// </summary>
    protected readonly Dictionary<SignatureSlotListType, Func<Document, Profile, List<BaseSignatureSlotViewDTO>>>
        ListTypeProviderMap;

    private readonly IDocumentService _documentApi;

    public SignatureSlotListViewService(IDocumentService documentApi)
    {
        _documentApi = documentApi;
        ListTypeProviderMap = new Dictionary<SignatureSlotListType, Func<Document, Profile, List<BaseSignatureSlotViewDTO>>>
        {
            [SignatureSlotListType.Acquaintance] = GetAcquaintanceList,
            [SignatureSlotListType.PersonalAcquaintance] = GetPersonnalAcquaintanceList,
            [SignatureSlotListType.Implementation] = GetImplementationList,
            [SignatureSlotListType.Preapprovement] = GetPreapprovementList,
            [SignatureSlotListType.Approvement] = GetApprovementList,
            [SignatureSlotListType.Empowerment] = GetEmpowermentList
        };
    }

    public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotViewDTO>>> GetLists(Guid documentId,
        IReadOnlyList<SignatureSlotListType> listTypes)
    {
        var document = (await _documentApi.Get(documentId));
        var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);

        // Distinct keeps ToDictionary from throwing on duplicate keys, so a request of
        // [Approvement, Approvement] yields one entry.
        return listTypes.Distinct().ToDictionary(x => x, x => ListTypeProviderMap[x](document, profile));
    }

    public List<SignatureSlotListType> GetListTypes(Document document, Profile profile)
    {
        // Each list is built in full only to test for emptiness, so this costs as much as
        // computing every list.
        return ListTypeProviderMap.Where(x => x.Value(document, profile).Any()).Select(x => x.Key).ToList();
    }

    public List<BaseSignatureSlotViewDTO> GetList(Document document, Profile profile, SignatureSlotListType listType)
    {
        return ListTypeProviderMap[listType](document, profile);
    }

    private List<BaseSignatureSlotViewDTO> GetPersonnalAcquaintanceList(Document document, Profile profile)
    {
        return document.Acquaintance
            .Where(x => x.Sender.Employee == profile.Employee)
            .OrderByDescending(x => x.AcquaintanceState == AcquaintanceState.Signed)
            .ThenBy(x => x.Owner.Employee.LastName)
            .Select(x => x.ToViewDTO()).Cast<BaseSignatureSlotViewDTO>().ToList();
    }

    private List<BaseSignatureSlotViewDTO> GetAcquaintanceList(Document document, Profile profile)
    {
        return document.Acquaintance.OrderByDescending(x => x.AcquaintanceState == AcquaintanceState.Signed)
            .ThenBy(x => x.Owner.Employee.LastName)
            .Select(x => x.ToViewDTO()).Cast<BaseSignatureSlotViewDTO>().ToList();
    }

    private List<BaseSignatureSlotViewDTO> GetImplementationList(Document document, Profile profile)
    {
        var list = new List<ImplementationSlot>();

        // When the document type disallows implementation the list stays empty, so GetListTypes
        // leaves this type out.
        if (document.Type.AllowImplementation)
        {
            // Slots with a purpose sort first because false orders before true; the shared
            // comparer orders slots within each group.
            document.Implementation.OrderBy(x => x.Purpose == null).ThenBy(x => x, ImplementationSlotComparer.Instance)
                .ForEach(list.Add);
        }

        return list.Select(x => x.ToViewDTO()).Cast<BaseSignatureSlotViewDTO>().ToList();
    }
    
    private List<BaseSignatureSlotViewDTO> GetPreapprovementList(Document self, Profile profile)
    {
        // The slot found is only a locator: the result lists all preapprovements of the same
        // approvement slot, not only the caller's.
        var preapprovement = self.Approvement.SelectMany(x => x.Preapprovement)
            .FirstOrDefault(x => x.HasMember(profile.Appointment));
        if (preapprovement == null)
            return new List<BaseSignatureSlotViewDTO>();

        return preapprovement.ApprovementSlot.Preapprovement
            .Where(x => x.PreapprovementState.In(PreapprovementState.NotInstalled, PreapprovementState.Signed,
                PreapprovementState.Rejected))
            .OrderBy(x => x.StartDate)
            .Select(x => x.ToViewDTO())
            .Cast<BaseSignatureSlotViewDTO>().ToList();
    }

    private List<BaseSignatureSlotViewDTO> GetApprovementList(Document self, Profile profile)
    {
        var list = new List<BaseSignatureSlotViewDTO>();

        var workflow = self.Type.ApprovementWorkflow;
        // Slots follow their purpose's position in the type's workflow, then their own Order
        // within the same purpose.
        foreach (var slot in self.Approvement.OrderBy(x => workflow.IndexOf(x.Purpose)).ThenBy(x => x.Order))
        {
            // Except for "Ratification" slots, approved preapprovements are added before their
            // approvement slot, oldest start date first, so each slot follows its preapprovement
            // entries.
            if (slot.Purpose != "Ratification")
            {
                slot.ApprovedPreapprovement().OrderBy(x => x.StartDate)
                    .Select(x => x.ToApprovementSlotViewDTO())
                    .ToList()
                    .ForEach(list.Add);
            }

            list.Add(slot.ToViewDTO());
        }

        return list;
    }

    private List<BaseSignatureSlotViewDTO> GetEmpowermentList(Document document, Profile profile)
    {
        // Membership is checked against every profile of the current user rather than the profile
        // argument, and unsigned slots sort first.
        return document.Empowerment.Where(x => User.AggregatedProfile.Profiles.Any(p => x.HasMember(p.Appointment)))
            .OrderBy(x => x.IsSigned())
            .ThenBy(x => x.Owner.Employee.LastName)
            .Select(x => x.ToViewDTO()).Cast<BaseSignatureSlotViewDTO>().ToList();
    }
}
