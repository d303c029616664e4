/*
 * Sets oneself as controller for a task id. It nests a SetControllersCommand form that stays null
 * unless assigned.
 */
using System;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetOneselfControllerDocumentCommandViewDTO : DocumentCommandViewDTO<SetOneselfControllerDocumentCommand>
    {
        public Guid TaskId { get; set; }

        public SetControllersDocumentCommandViewDTO SetControllersCommand { get; set; }
    }
}
