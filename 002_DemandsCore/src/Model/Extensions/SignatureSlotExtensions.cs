/*
 * Answers whether a slot is signed or digitally signed. It also resolves the certificate behind a
 * digital signature from the signer's real employee, with a configurable fake certificate as a
 * fallback.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class SignatureSlotExtensions
	{
		public static bool IsSigned(this ISignatureSlot self)
		{
			return self is not null && self.Signature is not null;
		}

		public static bool IsDigitallySigned(this ISignatureSlot self) =>
			self.Signature is not null && self.Signature.Digital != null;
		
		public static EmployeeDigitalSignature GetSignCertificate(this Signature self)
		{
			var signCertificate = self.SignerProfile.RealEmployee.DigitalSignatures.FirstOrDefault(x => x.SerialNumber.Equals(self.Digital?.SerialNumber));
			if (signCertificate is not null)
			{
				return signCertificate;
			}

			var digitalSignatureConfiguration = Service<DigitalSignatureConfiguration>.GetInstance();

			// A synthetic certificate is created only when UseFakes is on and the signature's
			// serial equals FakeSerialNumber; it is valid from DateTime.MinValue to
			// DateTime.MaxValue. Otherwise the result is null.
			return (digitalSignatureConfiguration.UseFakes)
					&& digitalSignatureConfiguration.FakeSerialNumber.Equals(self.Digital?.SerialNumber)
					? new()
					{
						SerialNumber = digitalSignatureConfiguration.FakeSerialNumber,
						ValidFromDate = DateTime.MinValue,
						ValidToDate = DateTime.MaxValue
					}
					: null;
		}
	}
}
