/*
 * Emits the component's configured constant text for both real rendering and the example, with no
 * dependence on the document, registry or date; unlike the separator type it has a null
 * ConditionDescription and no static TypeName.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;
using System;
using Demands.Common;

namespace Demands.Services.Registries.ComponentTypes
{
	public class TextComponentType : IRegistryNumberComponentType
	{
		public string Name => "Text";
		public string DisplayName => "Текст";
		public string Description => "Постоянное текстовое значение";
		public string ConditionDescription => null;
		public bool IsUnique => false;

		public string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate)
		{
			return component.Value;
		}

		public string RenderExample(RegistryNumberComponent component)
		{
			return component.Value;
		}

		public void Validate(RegistryNumberComponent component)
		{
			// Null or empty Value fails validation; whitespace-only text passes and is rendered as
			// is.
			if (string.IsNullOrEmpty(component.Value))
			{
				throw new ValidationException($"Заполните поля компонента {DisplayName}");
			}
		}
	}
}
