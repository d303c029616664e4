namespace Demands.Core.Data.DTO
{
	/// <summary>
	/// Базовый класс для всех объектов передачи данных на клиент
	/// </summary>
	public abstract class DataDTO
	{
	}
}
