using AutoMapper;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF.DTO;

namespace Demands.Core.Converters.Print
{
    /// <summary>
    /// A signature as printed: who really signed (his employee), its digital signature and whether a
    /// scratch list covers it.
    /// </summary>
    public class SignaturePrintDTOConverter : AutomapperPrintDTOConverter<Signature, SignaturePrintDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Signature, SignaturePrintDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.SignerEmployee, x => x.MapFrom(s => s.SignerProfile.RealEmployee));
            config.ForMember(x => x.HasScratch, x => x.MapFrom(s => s.ScratchList != null));
        }
    }
}
