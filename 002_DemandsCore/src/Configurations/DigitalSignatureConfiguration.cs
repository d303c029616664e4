using System;
using Demands.Common;
using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
	/// <summary>
	/// Параметры электронной подписи
	/// </summary>
	public class DigitalSignatureConfiguration : ICustomConfiguration
	{
		/// <summary>
		/// Серийный номер заглушки
		/// </summary>
		public string FakeSerialNumber { get; set; } = "test_digital_serial_number";

		/// <summary>
		/// Дата начала действия заглушки
		/// </summary>
		public DateTime? FakeValidFromDate { get; set; } = SystemTime.Today.AddDays(-1);

		/// <summary>
		/// Дата окончания действия заглушки
		/// </summary>
		public DateTime? FakeValidToDate { get; set; } = SystemTime.Today.AddYears(2);

		///<summary>
		/// Использовать заглушку
		/// </summary>
		public bool UseFakes { get; set; }

		/// <summary>
		///  Отключить проверку соответствия типа подписи типу Вложения
		/// </summary>
		public bool DisableValidation { get; set; }

		/// <summary>
		/// Ссылка на сервис TSP
		/// </summary>
		public string TSPServer { get; set; }
	}
}
