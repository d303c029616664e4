using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// The document as the screen shows it: its number and state as text, the author's appointment,
    /// the custom fields through the field converters of its type. Display only, so no reverse map.
    /// </summary>
    public class DocumentViewDTOConverter : AutomapperViewDTOConverter<Document, DocumentViewDTO>
    {
        private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Document, DocumentViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.Number, x => x.MapFrom((c, _) => c.Number?.ToString()));
            config.ForMember(x => x.State, x => x.MapFrom((c, _) => c.State.ToString()));
            config.ForMember(x => x.Author, x => x.MapFrom((c, _) => c.AuthorProfile?.Appointment));
            config.ForMember(x => x.DocumentType, x => x.MapFrom(c => c.Type));
            // Only a multicast announcement has receiving org units; they are shown by name.
            config.ForMember(x => x.ReceiversOrgUnits, x => x.MapFrom((c, _) => c is MulticastAnnouncement announcement
                ? announcement.ReceiversOrgUnits.Select(o => o.Name).ToList()
                : new List<string>()));
            config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => c.Type == null
                ? new Dictionary<string, object>(c.CustomFields)
                : DocumentFieldService.ConvertToViewDTO(c.Type.Id, c.CustomFields)));
        }
    }
}
