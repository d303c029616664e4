namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// InternalOrExternal is 0, so an unset scope reads as InternalOrExternal.
/// </summary>
public enum ApprovementScope
{
    InternalOrExternal,
    ExternalOnly,

    // Aliases: names other parts use for the members above (same values).
    All = InternalOrExternal, // default of DocumentTypeFactory
    Inner = InternalOrExternal, // set by MulticastAnnouncementTypeFactory; readers only ask about external-only
    External = ExternalOnly, // read by DocumentTypeExtensions
    Outer = ExternalOnly, // read by EditDocumentCommandViewHandler
    Outside = ExternalOnly // read by DocumentExtensions
}
