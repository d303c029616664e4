using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Display names are shown to users; None is the zero default.
    /// </summary>
    public enum SecurityClassification
    {
        [Display(Name = "Без грифа")]
        None,

        [Display(Name = "ДСП")]
        Internal,

        [Display(Name = "Конфиденциально")]
        Confidential,

        // Aliases: names other parts use for the members above (same values).
        [Display(Name = "Без грифа")]
        Regular = None, // Core Document.SafeSetSecurityClassification fallback
        [Display(Name = "Без грифа")]
        Ordinary = None, // read by DownloadAttachment
        [Display(Name = "Без грифа")]
        Unclassified = None, // read by DownloadDocument/UpdateAccess
        [Display(Name = "Без грифа")]
        Public = None, // allowed by DemandTypeFactory
        [Display(Name = "Без грифа")]
        ForOfficialPublication = None, // allowed by DemandTypeFactory: open for publication
        [Display(Name = "ДСП")]
        ForServiceUsage = Internal, // read by 008: "для служебного пользования" is ДСП
        [Display(Name = "ДСП")]
        SecurityInternal = Internal, // read by DocumentNumberProviderExtensions
        [Display(Name = "ДСП")]
        LimitedDistribution = Internal, // allowed by DemandTypeFactory: limited distribution is ДСП
        [Display(Name = "Конфиденциально")]
        SecurityConfidential = Confidential // read by DocumentNumberProviderExtensions
    }
}
