using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.WellKnown;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services.PostNames;

namespace Demands.Services.Extensions
{
	public static class DeclensionExtensions
	{
		private static IDeclensionService Declension => Service<IDeclensionService>.GetInstance();
		private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

		private static readonly string[] OrgUnitTypes =
		{
			"отдел",
			"цех",
			"бюро",
			"департамент",
			"управление"
		};

		/// <summary>
		/// Возвращает полное наименование должности данного назначения с учетом номера подразделения,
		/// в указанном падеже (или как есть, если таковой не указан).
		/// Если это топ-менеджер - возвращается должность без указания подразделения.
		/// </summary>
		/// <param name="declensionCase">Падеж</param>
		public static string GetFullPostNameWithOrgUnitNumbers(this Appointment self, DeclensionCase? declensionCase = default)
		{
			// Every case form of each unit type word is collected, so a post name in any case can
			// be matched. The forms of "служба" are listed by hand. The list is rebuilt on every
			// call.
			string[] orgUnitKeys = OrgUnitTypes
				.SelectMany(x => Declension.GetAllDeclensions(TextType.FirstLetterLowercase, x))
				.Union("служба,службы,службе,службу,службой,службе".Split(','))
				.Distinct()
				.ToArray();

			string AppendOrgUnitNumber(string name)
			{
				var split = name.Trim().Split();
				// Last throws if no word matches; callers reach this only after ContainsAny has
				// confirmed a match. Matching is on whole words and is case-sensitive.
				var orgUnitKey = split.Last(x => orgUnitKeys.Contains(x));
				var i = split.IndexOf(orgUnitKey);
				// Words after the last unit word are dropped and the unit number is appended. For
				// example, "начальник отдела кадров" with number 12 becomes "начальник отдела 12".
				var tail = split[..(i + 1)];
				return string.Join(" ", tail.Append(self.OrgUnit.Number));
			}

			string fullPostName;

			if (self.IsTopManager())
			{
				fullPostName = self.PostName;
			}
			else if (self
				.PostName
				.Trim()
				.Split()
				.ContainsAny(orgUnitKeys) &&
			    !self.OrgUnit.Number.IsNullOrWhiteSpace()) // на случай Генерального директора и его Первого заместителя
			{
				fullPostName = AppendOrgUnitNumber(self.PostName);
			}
			else
			{
				fullPostName = (PostNameService.GetFullPostNameInDeclension(self));

				// The service is called a second time; the first result stays in use when no unit
				// word or number is found.
				var fpn = PostNameService.GetFullPostNameInDeclension(self);
				if (fpn.Split().ContainsAny(orgUnitKeys) && !self.OrgUnit.Number.IsNullOrWhiteSpace())
				{
					fullPostName = AppendOrgUnitNumber(fpn);
				}
			}

			// Nominative is treated like no case, so no declension call is made.
			return declensionCase is null or DeclensionCase.Nominative ?
				fullPostName : Declension.Phrase(fullPostName, declensionCase.Value);
		}

		/// <summary>
		/// Возвращает строковое представление подразделения, которое в указанном падеже.
		/// </summary>
		/// <param name="self">Подразделение</param>
		/// <param name="declensionCase">Падеж</param>
		/// <param name="addNumberPrefix">Признак того, что если в строковом представлении есть номер, добавить перед ним "№ "</param>
		public static string ToString(this OrgUnit self, DeclensionCase? declensionCase, bool addNumberPrefix = false, bool replaceAdministration = false, bool tryAddFullName = false)
		{
			string str = self.DisplayName;

			if (!self.Description.IsNullOrEmpty())
			{
				// Replacing the name for administration units takes precedence over adding the
				// full name; both options apply only when Description is non-empty.
				if (replaceAdministration && WellKnown.AdministrationDepartmentsIds.Contains(self.Id))
				{
					str = self.Description;
				}
				else if (tryAddFullName && self.HasFullName())
				{
					str = self.Description! + " (" + self.DisplayName.ToLowerInvariant() + ")";
				}
			}

			// The prefix is skipped when a '№' is already present. Replace affects every
			// occurrence of the number text, including any inside other words.
			if (addNumberPrefix && !string.IsNullOrEmpty(self.Number) && !str.Contains('№'))
			{
				str = str.Replace(self.Number, "№ " + self.Number);
			}

			// Unlike the post name method, Nominative here still goes through Declension.Phrase.
			return declensionCase is null ? str : Declension.Phrase(str, declensionCase.Value);
		}

		/// <summary>
		/// Both names must start with the same word, "Отдел" or "Бюро", compared case-sensitively.
		/// </summary>
		public static bool HasFullName(this OrgUnit self) =>
			!self.Description.IsNullOrWhiteSpace() &&
			((self.DisplayName.StartsWith("Отдел") && self.Description!.StartsWith("Отдел")) ||
			 (self.DisplayName.StartsWith("Бюро") && self.Description!.StartsWith("Бюро")));

		/// <summary>
		/// Возвращает полное имя в указанном падеже (если падеж не указан вернется полное имя как есть).
		/// </summary>
		public static string ToFullName(this IEmployee self, DeclensionCase? declensionCase)
			=> declensionCase is null or DeclensionCase.Nominative ?
				self.GetFullName() : Declension.FullName(self, declensionCase.Value);

		public static string ToFullName(this IPerson self, DeclensionCase? declensionCase)
			=> declensionCase is null or DeclensionCase.Nominative ?
				self.GetFullName() : Declension.FullName(self, declensionCase.Value);

		/// <summary>
		/// Возвращает фамилию с инициалами, изменяя их в соответствии с падежом.
		/// </summary>
		public static string ToLastNameWithInitials(
			this Employee self,
			DeclensionCase? declensionCase = default)
		{
			return declensionCase is null or DeclensionCase.Nominative ?
				self.GetLastNameWithInitials() :
				Declension.LastNameWithInitials(self, declensionCase.Value);
		}

		public static string ToLastNameWithInitials(
			this IPerson self,
			DeclensionCase? declensionCase)
		{
			return declensionCase is null or DeclensionCase.Nominative ?
				self.GetLastNameWithInitials() :
				Declension.LastNameWithInitials(self, declensionCase.Value);
		}

		public static string ToInitialsWithLastName(
			this Employee self,
			DeclensionCase? declensionCase)
			=> declensionCase is null or DeclensionCase.Nominative ?
				self.GetInitialsWithLastName() : Declension.InitialsWithLastName(self, declensionCase.Value);

		/// <param name="self">Слово в именительном падеже</param>
		/// <param name="declensionCase">Падеж</param>
		public static string ToPhrase(this string self, DeclensionCase declensionCase)
		{
			return Declension.Phrase(self, declensionCase);
		}

		/// <param name="self">Слово в именительном падеже</param>
		/// <param name="declensionCase">Падеж</param>
		public static string ToDeclension(this string self, DeclensionCase declensionCase)
		{
			return Declension.Phrase(self, declensionCase);
		}
	}
}
