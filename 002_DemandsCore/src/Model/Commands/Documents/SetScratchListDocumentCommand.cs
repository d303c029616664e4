using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда установки списка затрат
	/// </summary>
	public class SetScratchListDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Идентификатор списка затрат
		/// </summary>
		public Guid ListId { get; set; }

		/// <summary>
		/// Затраты
		/// </summary>
		public List<Scratch> Scratches { get; set; }

		/// <summary>
		/// The scratch list starts empty. ListId stays Guid.Empty until it is assigned.
		/// </summary>
		public SetScratchListDocumentCommand()
		{
			Scratches = new List<Scratch>();
		}

		public class Scratch
		{
			public Guid Id { get; set; }

			/// <summary>
			/// Ссылка на идентификатор прикрепленного файла
			/// </summary>
			/// <value>Может равняться <c>null</c></value>
			public Guid? AttachmentId { get; set; }
		}
	}
}
