/*
 * Pairs one data object, limited to EntityDataDTO subtypes by the constraint, with the ChangeType
 * applied to it.
 */
using System.Linq.Expressions;
using System.Security.Principal;
using System;

namespace Demands.Core.Data.DTO.Changes
{
    public sealed class EntityChange<TDataDTO> : IChange where TDataDTO : EntityDataDTO
    {
        public TDataDTO DataDTO { get; set; }

        public ChangeType Type { get; set; }

    }
}
