/*
 * Printed form of one signature: when and under which profile it was signed, the signer as an
 * employee DTO, a comment, digital details and a scratch flag.
 */
using System;
using Demands.Core.Model.Profiles;

namespace Demands.Printing.DinkToDPF.DTO;

public class SignaturePrintDTO : PrintDTO
{
    public DateTime Time { get; set; }
    public string Comment { get; set; }
    public Profile SignerProfile { get; set; }
    public EmployeePrintDTO SignerEmployee { get; set; }
    public DigitalSignaturePrintDTO Digital { get; set; }
    public bool HasScratch { get; set; }
}
