/*
 * Extension methods that turn domain entities (appointments, employees, signature slots,
 * signatures, documents) into print DTOs and answer layout questions about the results. Every
 * conversion goes through the shared DTOConverter service and asks for exactly one Attachable
 * converter for the source and DTO type pair, so Single throws if there is none or more than one.
 * ShowSigner, GetSlotFacsimile and ShouldRenderFacsimile build on each other to decide whose
 * facsimile, if any, is drawn on a slot. Other helpers split phone numbers, work out validity
 * periods of digital signatures and order slots for printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Profiles;
using Profiles = Demands.Services.Profiles.Profiles;

namespace Demands.Printing.DinkToDPF.DTO;

public static class PrintDTOExtensions
{
    // Employee
    public static AppointmentPrintDTO ToPrintDTO(this Appointment self) => ToDTO<Appointment, AppointmentPrintDTO>(self);
    public static EmployeePrintDTO ToPrintDTO(this Employee self) => ToDTO<Employee, EmployeePrintDTO>(self);

    /// <summary>
    /// After trimming, a number exactly five characters long is internal and a longer one is
    /// external, e.g. " 12345 " is internal; anything shorter than five characters lands in neither
    /// list.
    /// </summary>
    public static List<string> GetInternalPhones(this Employee self) =>
        self.Phones.Select(x => x.Trim()).Where(x => x.Length == 5).ToList();

    public static List<string> GetExternalPhones(this Employee self) =>
        self.Phones.Select(x => x.Trim()).Where(x => x.Length > 5).ToList();

    // Signature
    public static SignatureSlotPrintDTO ToPrintDTO(this ApprovementSlot self)
        => ToDTO<ApprovementSlot, SignatureSlotPrintDTO>(self);

    public static SignaturePrintDTO ToPrintDTO(this Signature self)
        => ToDTO<Signature, SignaturePrintDTO>(self);

    public static SignatureSlotPrintDTO ToPrintDTO(this ImplementationSlot self)
        => ToDTO<ImplementationSlot, SignatureSlotPrintDTO>(self);

    public static SignatureSlotPrintDTO ToPrintDTO(this ImplementationDelegation self)
        => ToDTO<ImplementationDelegation, SignatureSlotPrintDTO>(self);

    public static SignatureSlotPrintDTO ToPrintDTO(this AcquaintanceSlot self)
        => ToDTO<AcquaintanceSlot, SignatureSlotPrintDTO>(self);

    public static SignatureSlotPrintDTO ToPrintDTO(this PreapprovementSlot self)
        => ToDTO<PreapprovementSlot, SignatureSlotPrintDTO>(self);

    /// <summary>
    /// Uses the real employee's facsimile when ShowSigner says the actual signer should be shown,
    /// otherwise the facsimile of the signer profile's employee; an unsigned slot gives null.
    /// </summary>
    public static Facsimile GetSlotFacsimile(this SignatureSlotPrintDTO self)
    {
        if (self.Signature == null) return null;

        return ShowSigner(self)
            ? self.Signature.SignerProfile.RealEmployee.Facsimile
            : self.Signature.SignerProfile.Employee.Facsimile;
    }

    /// <summary>
    /// Checks run in order and the first decisive one wins: an unsigned slot gives false, a
    /// matching substitution gives true, a slot not signed by its owner gives true, and an owner
    /// whose employee has a facsimile gives false.
    /// </summary>
    public static bool ShowSigner(this SignatureSlotPrintDTO self)
    {
        var signature = self.Signature;
        if (signature == null) return false;

        var signerProfile = signature.SignerProfile;
        if (signerProfile.Type == ProfileType.Appointment)
        {
            // Substitutions are looked up for the signing appointment on the signature's calendar
            // date, so a substitute who signed on a covered day is shown as the signer.
            var substitutions = Service<ISubstitutionService>.GetInstance()
                .GetFor(signerProfile.Appointment, signature.Time.Date.ToDateOnly());
            if (substitutions.Any(x => x.Substitute == signerProfile.RealEmployee))
                return true;
        }

        if (self.IsNotSignByOwner) return true;
        // When the owner's employee has a facsimile, the signer is not shown and the profile
        // lookup below is skipped.
        if (self.Owner.Employee.Facsimile != null) return false;

        // Reloads the real employee by id through IEmployeeService and returns true only if one of
        // their employee-type aggregated profiles includes a profile for the owner appointment.
        var employee = Service<IEmployeeService>.GetInstance().GetEmployee(signature.SignerProfile.RealEmployee.Id);
        return Profiles.AggregatedFor(employee)
            .Where(x => x.MainProfile.Type == ProfileType.Employee)
            .FirstOrDefault(x => x.Profiles.Any(p => p.Appointment == self.Owner)) != null;
    }

    /// <summary>
    /// A facsimile is drawn only when facsimiles are enabled in SensitiveInformationConfiguration,
    /// the slot has no scratch (unless ignoreScratch is set), a facsimile resolves, and the state
    /// is non-empty and contains neither "отказал" nor "отклонил" in any letter case; e.g. state
    /// "Отклонил" becomes "отклонил" after lowering and suppresses it.
    /// </summary>
    public static bool ShouldRenderFacsimile(this SignatureSlotPrintDTO self, bool ignoreScratch = false)
    {
        if (!Service<SensitiveInformationConfiguration>.GetInstance().Facsimile) return false;

        if (!ignoreScratch && self.HasScratch) return false;

        var state = self.State;
        return self.GetSlotFacsimile() != null && !state.IsNullOrEmpty() &&
               !state.ToLower().Contains("отказал") && !state.ToLower().Contains("отклонил");
    }

    /// <summary>
    /// In fake mode the configured fake dates are returned for every signature, even one without a
    /// digital part; otherwise a missing digital part gives Period.NotDefined, an unknown serial
    /// number gives a period with both dates null, and two certificates with the same serial number
    /// throw.
    /// </summary>
    public static Period GetDigitalSignatureValidPeriod(this Signature self)
    {
        var configuration = Service<DigitalSignatureConfiguration>.GetInstance();
        if (configuration.UseFakes)
        {
            return new Period
            {
                StartDate = configuration.FakeValidFromDate,
                FinishDate = configuration.FakeValidToDate
            };
        }

        if (self.Digital == null) return Period.NotDefined;

        var digital = self.SignerProfile.RealEmployee.DigitalSignatures
            .SingleOrDefault(x => x.SerialNumber == self.Digital.SerialNumber);

        return new Period { StartDate = digital?.ValidFromDate, FinishDate = digital?.ValidToDate };
    }

    /// <summary>
    /// Approved preapprovements are sorted by StartDate and the approvement slot is appended last,
    /// e.g. preapprovements starting on days 3 and 1 come out as [day 1, day 3, self].
    /// </summary>
    public static List<SignatureSlot> WithApprovedPreapprovement(this ApprovementSlot self)
    {
        var result = self.ApprovedPreapprovement()
            .OrderBy(x => x.StartDate)
            .Cast<SignatureSlot>()
            .ToList();

        result.Add(self);

        return result;
    }

    /// <summary>
    /// The implementation slot comes first, followed only by the delegations assigned to an
    /// appointment, in their original order.
    /// </summary>
    public static List<ISignatureSlot> WithDelegations(this ImplementationSlot self)
    {
        var result = new List<ISignatureSlot> { self };

        self.Delegations.Where(x => x.IsAssignedToAppointment()).ForEach(d => result.Add(d));

        return result;
    }

    // Signature
    public static SignatureSlotPrintDTO ToPrintDTO(this ISignatureSlot self)
    {
        // The converter is found by the runtime type, not by ISignatureSlot, so each concrete slot
        // class must have exactly one Attachable converter to SignatureSlotPrintDTO or Single
        // throws.
        var type = self.GetType();
        var converter = Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Attachable, type,
            typeof(SignatureSlotPrintDTO)).Single();

        return (SignatureSlotPrintDTO)converter.ConvertToDTO(self);
    }

    public static DocumentPrintDTO ToPrintDTO(this Document self) => ToDTO<Document, DocumentPrintDTO>(self);

    /// <summary>
    /// The converter returns an object, so the cast fails with InvalidCastException if it produces
    /// a different DTO type.
    /// </summary>
    private static TPrintDTO ToDTO<TEntity, TPrintDTO>(TEntity entity)
        where TEntity : Entity
        where TPrintDTO : PrintDTO
    {
        return (TPrintDTO)GetConverter<TEntity, TPrintDTO>().ConvertToDTO(entity);
    }

    /// <summary>
    /// The lookup uses the static generic type, so an instance of a subclass passed through a
    /// base-typed overload gets the base type's converter.
    /// </summary>
    private static IDTOConverter GetConverter<TEntity, TPrintDTO>()
        where TEntity : Entity
        where TPrintDTO : PrintDTO
    {
        return Service<DTOConverter>.GetInstance()
            .Get(DTOConverterMark.Attachable, typeof(TEntity), typeof(TPrintDTO)).Single();
    }
}
