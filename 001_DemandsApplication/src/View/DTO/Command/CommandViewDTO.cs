/*
 * Base command DTO exposing the name of its actual runtime class as RequestName, plus a profile
 * id.
 */
using Demands.Request;
using System;

namespace Demands.Application.View.DTO.Command
{
    public class CommandViewDTO : ViewDTO,
        ICommandDTO, IRequestViewDTO
    {
        public string RequestName => GetType().Name;

        public Guid ProfileId { get; set; }
    }
}
