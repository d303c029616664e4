/*
 * Data for printing a confidence sheet: a title, an attachment's hash and name, the signer slots,
 * and a witness with the time of witnessing.
 */
using System;
using System.Collections.Generic;

namespace Demands.Printing.DinkToDPF.DTO;

public class ConfidenceSheetDTO : PrintDTO
{
    public string Title { get; set; }
    public string AttachmentHashCode { get; set; }
    public string AttachmentName { get; set; }
    public IReadOnlyList<SignatureSlotPrintDTO> Signers { get; set; }
    public EmployeePrintDTO Witness { get; set; }
    public DateTime WitnessTime { get; set; }
}
