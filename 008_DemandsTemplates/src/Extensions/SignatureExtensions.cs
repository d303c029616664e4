/*
 * Finds the substitution order number under which a real-person signer signed on behalf of an
 * appointment. A null DTO or a signer of another profile type yields null.
 */
using Demands.Printing.DinkToDPF;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services;
using System;

namespace Demands.Templates.Extensions
{
    public static class SignatureExtensions
    {
        public static string GetGroundsDocumentNumber(this SignaturePrintDTO self, ISubstitutionService substitutionService)
        {
            if (self == null)
            {
                return null;
            }
            if (self.SignerProfile.Type != Core.Model.Profiles.ProfileType.RealPerson)
            {
                return null;
            }
            // Substitutions are looked up for the signer's appointment on the calendar date of the
            // signature time.
            var substitutions = substitutionService.GetFor(self.SignerProfile.Appointment, self.Time.ToDateOnly());
            var substitution = substitutions.SingleWhenOnly(x => x.Substitute == self.SignerProfile.RealEmployee);
            // No selected substitution gives null; a substitution without an order number gives an
            // empty string.
            return substitution == null ? null : substitution.OrderNumber ?? "";
        }
    }
}
