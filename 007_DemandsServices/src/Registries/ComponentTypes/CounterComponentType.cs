/*
 * Produces the sequential-number part of a registry number. Render rejects future dates, sends
 * past dates to GetRetroactiveNumber, and for the current day reserves a number from the
 * document-number data service under a context equal to the registry's Id string. Past dates
 * follow the registry's retroactive strategy: Continue reserves through the same call and context,
 * while Fraction appends a separately reserved sub-number to the last existing number for that
 * date.
 */
using System;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;

namespace Demands.Services.Registries.ComponentTypes
{
	public class CounterComponentType : VariableComponentType
	{
		public static readonly string TypeName = "Counter";

		public override string Name => TypeName;
		public override string DisplayName => "Порядковый номер";
		public override string Description => "Указывает на порядковый номер документа в реестре, сбрасывается в начале каждого года";
		public override bool IsUnique => true;

		/// <summary>
		/// Looked up through Service&lt;T&gt;.GetInstance on each access; the instance keeps no
		/// reference of its own.
		/// </summary>
		private IDocumentNumberDataService DocumentNumberData => Service<IDocumentNumberDataService>.GetInstance();

		public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate)
		{

			var today = SystemTime.Today;
			var context = registry.Id.ToString();

			// Only the date part is compared here, so a registration time later today still counts
			// as today and is not rejected.
			if (registrationDate.Date > today)
			{
				throw new ValidationException("Дата регистрации не может быть в будущем");
			}

			// The full value is compared with today's date, so any time later today is not less
			// and falls through to the current-day path below.
			if (registrationDate < today)
			{
				return GetRetroactiveNumber(registry, context, registrationDate);
			}

			// Reserves ReservationCount numbers, or 1 when that is unset; a null result becomes a
			// null string here instead of the error the Continue branch raises.
			var value = DocumentNumberData.ReserveRegistrationNumber(context, registrationDate, registry.RetroactiveRegistrationStrategy.ReservationCount ?? 1);

			return value?.ToString();
		}
		

		public override string RenderExample(RegistryNumberComponent component)
		{
			return "5";
		}

		private string GetRetroactiveNumber(Registry registry, string context, DateTime registrationDate)
		{
			if (registry.RetroactiveRegistrationStrategy.Type == RetroactiveRegistrationStrategyType.Continue)
			{
				var result = DocumentNumberData.ReserveRegistrationNumber(context, registrationDate, 1)?.ToString();

				if(result == null)
				{
					throw new ValidationException("Не удалось зарезервировать номер");
				}

				return result; // если стратегия Продолжить нумерацию, то работает обычный счетчик
			}
			if (registry.RetroactiveRegistrationStrategy.Type == RetroactiveRegistrationStrategyType.Fraction)
			{
				// Fraction numbering needs an existing base number for that date; without one the
				// date is treated as outside the registry's usage period.
				var number = DocumentNumberData.GetLastRegistrationNumber(context, registrationDate);
				if (!number.HasValue)
				{
					throw new ValidationException("Регистрационный номер не может быть создан, так как дата не соответствует срокам использования реестра");
				}

				// Example: last number 12, separator "/" and reserved value 3 give context
				// Id_Year_12 and result "12/3"; each base number in each year thus gets its own
				// sub-counter.
				var fractionContext = $"{registry.Id}_{registrationDate.Year}_{number}";
				var fractionValue = DocumentNumberData.ReserveNumber(fractionContext);
				return number + registry.RetroactiveRegistrationStrategy.FractionNumberSeparator + fractionValue;

			}

			// Any strategy type other than Continue and Fraction yields null.
			return null;
		}

	}
}
