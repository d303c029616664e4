using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// Manages substitutions, where one appointment stands in for an absent one.
/// </summary>
public interface ISubstitutionService
{
    Substitution Get(Guid id);
    Task CreateAsync(Substitution substitution, CancellationToken ct);
    Task CreateAsync(IEnumerable<Substitution> substitutions, CancellationToken ct);
    /// <summary>
    /// Returns only substitutions that are currently in effect, unlike GetAll.
    /// </summary>
    List<Substitution> GetActualOnly();
    /// <summary>
    /// Для руководителя возвращает заместителей на указанную дату.
    /// Для заместителя - его.
    /// </summary>
    List<Substitution> GetFor(Appointment absentee, DateOnly date);
    /// <summary>
    /// Все, какие есть
    /// </summary>
    List<Substitution> GetAll();
    /// <summary>
    /// Removes a batch in one call, matching the batch overload of CreateAsync.
    /// </summary>
    Task RemoveAsync(IEnumerable<Substitution> substitutions, CancellationToken ct);
}
