namespace Demands.Core.Model.Organization;

/// <summary>
/// Связь между двумя сущностями TPrincipal и TDependent
/// </summary>
/// <typeparam name="TPrincipal">Сущность, от которой зависит сущность TDependent</typeparam>
/// <typeparam name="TDependent">Сущность, зависимая от сущности TPrincipal </typeparam>
public class OrgRelation<TPrincipal, TDependent> : Entity, IOrgRelation
    where TPrincipal : Entity
    where TDependent : Entity
{
    /// <summary>
    /// Тип связи
    /// </summary>
    public OrgRelationType Type { get; set; }

    /// <summary>
    /// Сущность, от которой зависит Сущность TDependent
    /// </summary>
    public TPrincipal Principle { get; set; }

    /// <summary>
    /// Идентификатор сущности TPrincipal
    /// </summary>
    public Guid PrincipleId => Principle.Id;

    /// <summary>
    /// Сущность, зависимая от Сущности TPrincipal
    /// </summary>
    public TDependent Dependent { get; set; }

    /// <summary>
    /// Идентификатор сущности TDependent
    /// </summary>
    public Guid DependentId => Dependent.Id;
}
