/*
 * Maps an update-access document command to and from its data DTO by extending the base document
 * mappings with the accessor list. Going to the DTO, each accessor employee becomes its Id; coming
 * back, each Id is resolved to an employee through Organization.GetEmployee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Converters.Data.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class UpdateAccessDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandDataDTO> config)
    {
        // The base call runs first so the shared document fields are configured before the
        // accessor mapping is added to the same expression.
        base.ConfigureToDTO(config);

        config.ForMember(x => x.AccessorsEmployeesIds, x => { x.MapFrom(c => GetAccessorsEmployeeIds(c)); });
    }

    protected override void ConfigureFromDTO(IMappingExpression<UpdateAccessDocumentCommandDataDTO, UpdateAccessDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.Accessors, x => { x.MapFrom(c => GetAccessors(c)); });
    }

    /// <summary>
    /// Keeps the order and any duplicates of the Id list, and a null list makes Select throw
    /// ArgumentNullException.
    /// </summary>
    public List<Employee> GetAccessors(UpdateAccessDocumentCommandDataDTO dataDTO)
        => dataDTO.AccessorsEmployeesIds.Select(Organization.GetEmployee).ToList();

    public List<Guid> GetAccessorsEmployeeIds(UpdateAccessDocumentCommand entity)
        => entity.Accessors.Select(x => x.Id).ToList();
}
