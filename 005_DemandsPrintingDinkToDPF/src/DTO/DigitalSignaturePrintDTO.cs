/*
 * A digital signature's serial number and its validity dates, either of which may be absent.
 */
using System;

namespace Demands.Printing.DinkToDPF.DTO;

public class DigitalSignaturePrintDTO : PrintDTO
{
    public string SerialNumber { get; set; }
    public DateTime? ValidFromDate { get; set; }
    public DateTime? ValidToDate { get; set; }
}
