/*
 * Init-only options for post-name formatting. DeclensionCase is the only one that may be null.
 */
using Demands.Core;

namespace Demands.Services.PostNames;

public class PostNameFormatterSettings
{
    public bool IsFullPostName { get; init; }

    public DeclensionCase? DeclensionCase { get; init; }

    public bool HasOrganization { get; init; }

    public OrgUnitNameFormat OrgUnitNameFormat { get; init; }
}
