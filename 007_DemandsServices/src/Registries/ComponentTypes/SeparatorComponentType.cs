/*
 * Emits a fixed separator string taken from the component's Value. Render ignores the document,
 * registry and date, and RenderExample returns the same text, so a preview shows exactly what real
 * rendering will produce.
 */
using System;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;

namespace Demands.Services.Registries.ComponentTypes
{
	public class SeparatorComponentType : IRegistryNumberComponentType
	{
		public static readonly string TypeName = "Separator";

		public string Name => TypeName;
		public string DisplayName => "Разделитель";
		public string Description => "Разделитель двух элементов, может находиться только между двух других элементов";
		public string ConditionDescription => "Появится только если соседние элементы непустые";
		public bool IsUnique => false;

		public string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate)

		{
			// Returned as stored; no trimming or neighbour check happens in this method.
			return component.Value;
		}

		public string RenderExample(RegistryNumberComponent component)
		{
			return component.Value;
		}

		public void Validate(RegistryNumberComponent component)
		{
			// Null or empty Value fails validation; a value made only of spaces is accepted.
			if (string.IsNullOrEmpty(component.Value))
			{
				throw new ValidationException($"Заполните поля компонента {DisplayName}");
			}
		}
	}
}
