/*
 * Converts between an entity type and its API DTO through the shared Demands.Storage.Mapper.
 * Configure registers the entity-to-DTO map and, unless OnlyConvertToDTO is true, the reverse map.
 * Subclasses shape each direction by overriding ConfigureToDTO and ConfigureFromDTO. Configure
 * must have run on the mapper's configuration before either Convert method is used, since they
 * only look up existing maps.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.DTO;
using Demands.Services;
using Demands.Services.Types;

namespace Demands.Core.Converters.PublicApi
{
    public class AutomapperApiDTOConverter<TEntity, TApiDTO> : IDTOConverter, IAutomapperConfiguration where TApiDTO : ApiDTO
    {
        /// <summary>
        /// Read from the current user each time it is accessed, not cached.
        /// </summary>
        public Demands.Core.Model.Profiles.Profile Profile => Service<IUserService>.GetInstance().User.Profile;


        public DTOConverterMark Mark { get; } = DTOConverterMark.AutoMapper;
        public Type Type { get; } = typeof(TEntity);
        public Type DTOType { get; } = typeof(TApiDTO);

        protected virtual bool OnlyConvertToDTO => false;

        public object ConvertToDTO(object entity) => Demands.Storage.Mapper.Map<TApiDTO>(entity);

        /// <summary>
        /// The target document goes into the mapping Items under the key "Document", so resolvers
        /// set up in ConfigureFromDTO can reach it through the resolution context.
        /// </summary>
        public object ConvertFromDTO(object dataDTO, Demands.Core.Model.Documents.Document document) => 
            Demands.Storage.Mapper.Map<TEntity>(dataDTO, (Action<IMappingOperationOptions<object, TEntity>>)(x => x.Items["Document"] = (object)document));

        public virtual void Configure(MapperConfigurationExpression config)
        {
            IMappingExpression<TEntity, TApiDTO> map = config.CreateMap<TEntity, TApiDTO>();
            ConfigureToDTO(map);
            if (OnlyConvertToDTO)
                return;

            IMappingExpression<TApiDTO, TEntity> reverseMap = config.CreateMap<TApiDTO, TEntity>();
            ConfigureFromDTO(reverseMap);
        }

        protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TApiDTO> config)
        {
        }

        protected virtual void ConfigureFromDTO(IMappingExpression<TApiDTO, TEntity> config)
        {
        }        
    }
}
