/*
 * Base for print converters that turn an entity of type TEntity into a print DTO through
 * AutoMapper. Configure registers the TEntity to TPrintDTO map and passes it to ConfigureToDTO, so
 * subclasses add member rules there. ConvertToDTO maps with Demands.Storage.Mapper, so it depends
 * on that map having been registered. Converting back from a print DTO always throws.
 */
using System;
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services;
using Demands.Storage;

namespace Demands.Core.Converters.Print
{
    public class AutomapperPrintDTOConverter<TEntity, TPrintDTO> : IDTOConverter, IAutomapperConfiguration
        where TPrintDTO : PrintDTO
    {
        /// <summary>
        /// The user is looked up from the user service on each access, and Profile reads through
        /// it.
        /// </summary>
        public User User => Service<IUserService>.GetInstance().User;
        public Demands.Core.Model.Profiles.Profile Profile => User.Profile;

        protected virtual bool OnlyConvertToDTO
        {
            get
            {
                return false;
            }
        }

        public object ConvertToDTO(object entity)
        {
            return Demands.Storage.Mapper.Map<TPrintDTO>(entity);
        }

        public virtual void Configure(MapperConfigurationExpression config)
        {
            // The map is created once per Configure call, and the same expression goes to
            // ConfigureToDTO so overrides can add their own rules to it.
            IMappingExpression<TEntity, TPrintDTO> cmap = config.CreateMap<TEntity, TPrintDTO>();
            ConfigureToDTO(cmap);
        }

        protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TPrintDTO> config)
        {
        }

        public object ConvertFromDTO(object dto, Core.Model.Documents.Document document = null)
        {
            // Print conversion runs one way only: any call here throws NotSupportedException.
            throw new NotSupportedException();
        }

        public DTOConverterMark Mark { get; } = DTOConverterMark.Print;

        /// <summary>
        /// Type and DTOType report the two generic arguments, and Mark tags this converter as a
        /// print converter.
        /// </summary>
        public Type Type { get; } = typeof(TEntity);

        public Type DTOType { get; } = typeof(TPrintDTO);
    }
}
