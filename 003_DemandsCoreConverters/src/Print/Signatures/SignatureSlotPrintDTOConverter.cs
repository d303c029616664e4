/*
 * Adds signature-specific fields to the print map for one kind of signature slot. The State text
 * comes from a template that each subclass supplies per slot, which the activity text engine then
 * fills in for the slot owner's employee. The other rules mark whether the signer differs from the
 * owner, whether a scratch list exists, and the purpose text.
 */
using System;
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils;

namespace Demands.Core.Converters.Print.Signatures
{
    public abstract class SignatureSlotPrintDTOConverter<TSlot> : AutomapperPrintDTOConverter<TSlot, SignatureSlotPrintDTO> where TSlot : SignatureSlot
    {
        /// <summary>
        /// The text engine is resolved from the service locator each time it is used.
        /// </summary>
        private IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<TSlot, SignatureSlotPrintDTO> config)
        {
            // Calling the base first keeps any rules it adds before the four member rules below.
            base.ConfigureToDTO(config);
            config.ForMember(x => x.State, x => x.MapFrom(GetState));
            config.ForMember(x => x.IsNotSignByOwner, x => x.MapFrom(GetIsNotSignByOwner));
            config.ForMember(x => x.HasScratch, x => x.MapFrom(GetHasScratch));
            config.ForMember(x => x.Purpose, x => x.MapFrom(GetPurpose));
        }

        private bool GetHasScratch(SignatureSlot slot, SignatureSlotPrintDTO a)
        {
            // True only when a signature exists and its ScratchList is not null; an empty list
            // still counts as true.
            return slot.Signature != null && slot.Signature.ScratchList != null;
        }

        /// <summary>
        /// An unsigned slot gives false. For a Secretarial signer profile the profile's Employee is
        /// compared with the owner's employee; for any other profile type its RealEmployee is
        /// compared. The result is true when they differ.
        /// </summary>
        protected bool GetIsNotSignByOwner(Appointment owner, Signature signature)
        {
            if (signature == null)
            {
                return false;
            }
            bool ignoreInvisibleEmployees = signature.SignerProfile.Type.In(ProfileType.Secretarial);
            Employee signByEmployee;
            if (ignoreInvisibleEmployees)
            {
                signByEmployee = signature.SignerProfile.Employee;
            }
            else
            {
                signByEmployee = signature.SignerProfile.RealEmployee;
            }
            return signByEmployee != owner.Employee;
        }

        protected string GetState(string stateTemplate, Appointment owner)
        {
            // The owner's employee is passed to the engine along with the template, so owner must
            // not be null.
            return TextEngine.ProcessPrintTemplate(stateTemplate,  owner.Employee);
        }

        private bool GetIsNotSignByOwner(SignatureSlot slot, SignatureSlotPrintDTO a)
        {
            return GetIsNotSignByOwner(slot.Owner, slot.Signature);
        }

        private string GetState(TSlot slot, SignatureSlotPrintDTO a)
        {
            // The subclass picks the template for this slot, and the shared overload then fills it
            // in.
            string stateTemplate = GetStateTemplate(slot);
            return GetState(stateTemplate, slot.Owner);
        }

        protected abstract string GetStateTemplate(TSlot slot);

        private string GetPurpose(TSlot slot, SignatureSlotPrintDTO a)
        {
            // A missing purpose prints as an empty string rather than null.
            return slot.Purpose ?? string.Empty;
        }
    }
}
