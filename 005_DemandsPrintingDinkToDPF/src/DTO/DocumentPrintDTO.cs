/*
 * Signature slots of a printed document, grouped by role: a single ratifier and inner chief, plus
 * lists of inner employees, outer approvers and receivers.
 */
using System.Collections.Generic;

namespace Demands.Printing.DinkToDPF.DTO;

public class DocumentPrintDTO : PrintDTO
{
    public SignatureSlotPrintDTO Ratifier { get; set; }
    public SignatureSlotPrintDTO InnerChief { get; set; }
    public IReadOnlyList<SignatureSlotPrintDTO> InnerEmployees { get; set; }
    public IReadOnlyList<SignatureSlotPrintDTO> OuterApprovers { get; set; }
    public IReadOnlyList<SignatureSlotPrintDTO> Receivers { get; set; }
}
