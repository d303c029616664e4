namespace Demands.Core.Model
{
    public enum SecurityClassificationNumberingMode
    {
        /// <summary>
        /// None is the zero default.
        /// </summary>
        None,
        Automatic,
        Manual,

        // Aliases: names other parts use for the members above (same values).
        Default = None // set by 004 AttachmentDescriptionDocumentPatch: the zero default
    }
}
