/*
 * Validates a contractor, throwing a ValidationException with a user-facing message at the first
 * failed check.
 */
using Demands.Core.Model.Contractors;
using Demands.Services.Exceptions;

namespace Demands.Services.Extensions
{
    public static class ContractorExtensions
    {
        public static void Validate(this Contractor? self)
        {
            // The checks run in order (null, full name, short name), so one call reports only one
            // problem.
            if (self is null) throw new ValidationException("Выберите организацию");
            if (self.Name.IsNullOrWhiteSpace()) throw new ValidationException("Введите полное название организации");
            if (self.ShortName.IsNullOrWhiteSpace()) throw new ValidationException("Введите краткое название организации");
        }
    }
}
