using System.Collections.Generic;

using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда установки контролеров поручения
	/// </summary>
	public class SetControllersDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Распределимый слот поручения
		/// </summary>
		public ImplementationControlSeat Seat { get; set; }

		/// <summary>
		/// Контролеры
		/// </summary>
		public List<Controller> Controllers { get; set; }

		/// <summary>
		/// Удаляемые слоты контролеров
		/// </summary>
		public List<ImplementationControlSeat> RemovedSeats { get; set; }

		/// <summary>
		/// Новые слоты контролеров
		/// </summary>
		public List<ImplementationControlSeat> NewSeats { get; set; }

		/// <summary>
		/// Controllers, removed seats and new seats all start empty, so an unchanged control set
		/// needs no null handling. Seat stays null until it is set.
		/// </summary>
		public SetControllersDocumentCommand()
		{
			Controllers = new List<Controller>();
			RemovedSeats = new List<ImplementationControlSeat>();
			NewSeats = new List<ImplementationControlSeat>();
		}

		public class Controller
		{
			/// <summary>
			/// Назначение контроллера
			/// </summary>
			/// <value>Может равняться <c>null</c></value>
			/// <remarks>Имеет значение, только если делегирование контроллера не создано, иначе для получения должностного лица нужно будет использовать само делегирование</remarks>
			public Appointment Appointment { get; set; }

			/// <summary>
			/// This parameterless constructor leaves Appointment null, matching its remark for
			/// controllers that are not yet tied to a delegation.
			/// </summary>
			public Controller()
			{
			}

			/// <summary>
			/// Инициализирует контроллер на основе делегирования контролера
			/// </summary>
			/// <param name="delegation"></param>
			public Controller(ImplementationControlSeat delegation)
			{
				// Copies the seat owner into the appointment. A null delegation throws here.
				Appointment = delegation.Owner;
			}
		}
	}
}
