using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A snapshot of the document's text, deadline, attachments and holders, member by member.
/// </summary>
public class DocumentDiffSnapshotDataDTOConverter : AutomapperDataDTOConverter<DocumentDiffSnapshot, DocumentDiffSnapshotDataDTO>
{
}
