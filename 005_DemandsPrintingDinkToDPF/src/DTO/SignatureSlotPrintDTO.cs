/*
 * One signature slot for printing: the owner appointment, its signature if any, the state text and
 * the flags that ShowSigner and ShouldRenderFacsimile read.
 */
using System;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Printing.DinkToDPF.DTO;

public class SignatureSlotPrintDTO : PrintDTO
{
    public Guid Id { get; set; }
    public Appointment Owner { get; set; }
    public SignaturePrintDTO Signature { get; set; }
    public string State { get; set; }
    public bool IsNotSignByOwner { get; set; }
    public bool HasScratch { get; set; }
    public string Purpose { get; set; }
}
