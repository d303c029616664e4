namespace Demands.Core.Data.DTO
{
    /// <summary>
    /// DTO-объект идентифицируемый
    /// </summary>
    public abstract class EntityDataDTO : DataDTO
    {
        public Guid Id { get; set; }
    }
}
