/*
 * Base view converter. It builds the entity-to-view-DTO map, and unless told otherwise the reverse
 * map, into the shared configuration in Configure, then converts through the shared Mapper.
 * Subclasses shape each direction by overriding ConfigureToDTO and ConfigureFromDTO, and can drop
 * the reverse map with OnlyConvertToDTO.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Storage;
using Mapper = Demands.Storage.Mapper;
using System;
using Profile = Demands.Core.Model.Profiles.Profile;

#nullable enable

namespace Demands.Core.Converters.View
{
    public class AutomapperViewDTOConverter<TEntity, TViewDTO> : IDTOConverter, IAutomapperConfiguration
        where TViewDTO : ViewDTO
    {
        /// <summary>
        /// User and Profile are read through the user service on every access and are never stored.
        /// </summary>
        public User User => UserService.User;

        public IUserService UserService => Service<IUserService>.GetInstance();

        public Profile Profile => User.Profile;

        protected virtual bool OnlyConvertToDTO => false;

        public object ConvertToDTO(object entity) =>
            Mapper.Map<TViewDTO>(entity);

        /// <summary>
        /// The target document travels in the mapping context under the key "Document", where
        /// member resolvers can read it; it may be null.
        /// </summary>
        public object? ConvertFromDTO(object dataDTO, Document? document) =>
            Mapper.Map<TEntity>(dataDTO, x => x.Items["Document"] = document);

        public virtual void Configure(MapperConfigurationExpression config)
        {
            var toViewDTOConfig = config.CreateMap<TEntity, TViewDTO>();
            ConfigureToDTO(toViewDTOConfig);
            if (!OnlyConvertToDTO)
            {
                var fromViewDTOConfig = config.CreateMap<TViewDTO, TEntity>();
                ConfigureFromDTO(fromViewDTOConfig);
            }
        }

        protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TViewDTO> config) { }

        protected virtual void ConfigureFromDTO(IMappingExpression<TViewDTO, TEntity> config) { }

        public DTOConverterMark Mark { get; } = DTOConverterMark.View;

        public Type Type { get; } = typeof(TEntity);

        public Type DTOType { get; } = typeof(TViewDTO);
	}
}
