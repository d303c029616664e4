using Demands.Core.Model.Documents;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// The receivers of an announcement are the org units it is sent to.
/// </summary>
public class MulticastAnnouncementComponentDefinition(TokenDefinitionProvider tokenDefinitions)
    : DocumentComponentDefinition<MulticastAnnouncement>(tokenDefinitions)
{
    protected override IEnumerable<ITokenDefinitionBuilder<MulticastAnnouncement>> BuildTokenDefinitions(ITokenDefinitionsBuilder<MulticastAnnouncement> builder) =>
    [
        builder.Token(TokenDefinitions.ReceiverOrgUnit).Values(x => x.ReceiversOrgUnits).OrgUnit(),
    ];
}
