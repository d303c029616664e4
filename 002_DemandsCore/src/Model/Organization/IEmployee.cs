/*
 * A person that also has an id and a gender.
 */
using System;

namespace Demands.Core.Model.Organization
{
    public interface IEmployee : IPerson
    {
        Guid Id { get; }

        Gender Gender { get; }
    }
}
