using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The concrete pre-approval action works on the base Document type.
/// </summary>
public sealed class PreapproveDocumentAction : PreapproveDocumentAction<Document>;
