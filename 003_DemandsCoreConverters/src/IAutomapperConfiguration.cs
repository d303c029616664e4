/*
 * Contract for types that register their AutoMapper maps on a shared configuration expression.
 */
using AutoMapper;

namespace Demands.Core.Converters;

public interface IAutomapperConfiguration
{
    void Configure(MapperConfigurationExpression config);
}
