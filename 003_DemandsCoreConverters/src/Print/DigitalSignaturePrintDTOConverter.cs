using AutoMapper;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF.DTO;

namespace Demands.Core.Converters.Print
{
    /// <summary>
    /// A digital signature as printed: its certificate's serial number. The validity period is the
    /// signer's certificate's (PrintDTOExtensions.GetDigitalSignatureValidPeriod).
    /// </summary>
    public class DigitalSignaturePrintDTOConverter : AutomapperPrintDTOConverter<DigitalSignature, DigitalSignaturePrintDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DigitalSignature, DigitalSignaturePrintDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.ValidFromDate, x => x.Ignore());
            config.ForMember(x => x.ValidToDate, x => x.Ignore());
        }
    }
}
