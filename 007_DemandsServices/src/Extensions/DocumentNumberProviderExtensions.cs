/*
 * Issues security classification numbers from a DocumentNumberProvider. The classification decides
 * whether the internal or the confidential sequence is used, and the registration date is passed
 * to the provider in both cases.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Exceptions;

namespace Demands.Services.Extensions
{
    public static class DocumentNumberProviderExtensions
    {
        /// <summary>
        /// Returns early when the document already has a number, so repeated calls do not take
        /// fresh numbers. It also returns early for any classification other than internal or
        /// confidential, such as None. An empty number from the provider raises
        /// RegistrationNumberCanNotBeReservedException and leaves the document's field unset.
        /// </summary>
        public static void SetSecurityNumberIfPossible(this DocumentNumberProvider self, Document document, DateTime registrationDate)
        {
            if (!document.SecurityClassificationNumber.IsNullOrEmpty())
            {
                return;
            }

            string securityNumber;
            switch (document.SecurityClassification)
            {
                case SecurityClassification.SecurityInternal:
                    securityNumber = self.GetNewInternalSecurityClassificationNumber(registrationDate);
                    break;
                case SecurityClassification.SecurityConfidential:
                    securityNumber = self.GetNewConfidentialSecurityClassificationNumber(registrationDate);
                    break;
                default:
                    return;
            }

            if (securityNumber.IsNullOrEmpty())
            {
                throw new RegistrationNumberCanNotBeReservedException();
            }

            document.SecurityClassificationNumber = securityNumber;
        }

        /// <summary>
        /// No document is involved, and None or any unknown classification throws
        /// ArgumentOutOfRangeException instead of returning quietly. The provider's result is
        /// returned as is, even when it is empty.
        /// </summary>
        public static string GetNewSecurityClassificationNumber(
            this DocumentNumberProvider self,
            SecurityClassification securityClassification,
            DateTime registrationDate)
        {
            switch (securityClassification)
            {
                case SecurityClassification.SecurityInternal:
                    return self.GetNewInternalSecurityClassificationNumber(registrationDate);
                case SecurityClassification.SecurityConfidential:
                    return self.GetNewConfidentialSecurityClassificationNumber(registrationDate);
                case SecurityClassification.None:
                default:
                    throw new ArgumentOutOfRangeException(nameof(securityClassification));
            }
        }
    }
}
