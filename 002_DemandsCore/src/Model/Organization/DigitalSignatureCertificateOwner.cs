/*
 * Certificate owner kind, legal entity or natural person, with Russian display names.
 */
using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Organization;

public enum DigitalSignatureCertificateOwner
{
    [Display(Name = "Юридическое лицо")]
    Organization,

    [Display(Name = "Физическое лицо")]
    Person
}
