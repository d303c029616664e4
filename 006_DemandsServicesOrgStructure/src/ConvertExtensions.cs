using OsDomainCertificateOwner = Demands.Core.Model.Organization.DigitalSignatureCertificateOwner;
using OsCertificateOwner = OrgStructure.Model.DigitalSignatureCertificateOwner;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Maps certificate-owner kinds between the two models in both directions: the org structure's
/// Employee is the Demands Person, its OrgUnit the Demands Organization.
/// </summary>
internal static class ConvertExtensions
{
    public static OsDomainCertificateOwner Convert(
        this OsCertificateOwner self)
    {
        // Any other value, including an undefined enum cast, throws ArgumentOutOfRangeException
        // rather than falling back to a default.
        return self switch
        {
            OsCertificateOwner.Employee => OsDomainCertificateOwner.Person,
            OsCertificateOwner.OrgUnit => OsDomainCertificateOwner.Organization,
            _ => throw new ArgumentOutOfRangeException(nameof(self))
        };
    }

    public static OsCertificateOwner Convert(
        this OsDomainCertificateOwner self)
    {
        return self switch
        {
            OsDomainCertificateOwner.Person => OsCertificateOwner.Employee,
            OsDomainCertificateOwner.Organization => OsCertificateOwner.OrgUnit,
            _ => throw new ArgumentOutOfRangeException(nameof(self))
        };
    }
}
