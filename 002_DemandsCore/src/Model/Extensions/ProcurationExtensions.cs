/*
 * Picks the certificate to sign with under a procuration. For a machine-readable one, it takes the
 * proxy's first valid person certificate and falls back to the first valid organization
 * certificate. Otherwise it uses the procuration's own signature if that is valid, and any other
 * case yields null.
 */
using Demands.Core.Model.Organization;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class ProcurationExtensions
	{
		public static EmployeeDigitalSignature GetDigitalSignature(this Procuration self)
		{
			if (self.IsMachineReadable)
			{
				var proxyPersonDigitalSignature = self.Proxy.DigitalSignatures
					.Where(x => x.CertificateOwner == DigitalSignatureCertificateOwner.Person);

				var proxyOrganizationDigitalSignature = self.Proxy.DigitalSignatures
					.Where(x => x.CertificateOwner == DigitalSignatureCertificateOwner.Organization);

				var proxyDigitalSignature = proxyPersonDigitalSignature.FirstOrDefault(x => x.IsValid)
					?? proxyOrganizationDigitalSignature.FirstOrDefault(x => x.IsValid);

				return proxyDigitalSignature;
			}

			if (self.DigitalSignature is null)
			{
				return null;
			}

			return self.DigitalSignature.IsValid
				? self.DigitalSignature
				: null;
		}
	}
}
