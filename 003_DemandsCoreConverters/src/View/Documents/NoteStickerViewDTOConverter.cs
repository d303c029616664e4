using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Documents;
using Demands.Services.NoteStickers;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// The note sticker of a document for the profile the user acts with (the last activity the
    /// profile should see); none when the profile has no sticker for it.
    /// </summary>
    public class NoteStickerViewDTOConverter : AutomapperViewDTOConverter<Document, NoteStickerViewDTO>
    {
        private static INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Document, NoteStickerViewDTO> config)
        {
            config.ConvertUsing((document, _, context) => NoteStickerService.Get(document, Profile) is { } sticker
                ? new NoteStickerViewDTO
                {
                    Text = sticker.Text,
                    Author = context.Mapper.Map<EmployeeViewDTO>(sticker.Author),
                    Date = sticker.Date,
                    Parameters = sticker.Parameters
                }
                : null);
        }
    }
}
