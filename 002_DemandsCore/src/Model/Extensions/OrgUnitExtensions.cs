using Demands.Core.Model.Organization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Demands.Core.Model.Extensions
{
	public static class OrgUnitExtensions
	{
		private static readonly HashSet<string> Prepositions = new HashSet<string>() { "С", "ПО", "И" };
		private static readonly HashSet<string> Exclusions = new HashSet<string>() { "С", "ПО", "И", "КОМИССИЯ" };

		/// <summary>
		/// Words in the exclusion set are dropped before taking first letters. Split uses single
		/// spaces, so a double space yields an empty word and word[0] throws. Example: "Управление
		/// по кадрам" gives "УК".
		/// </summary>
		private static string GetAbbreviation(string name, IEnumerable<string> exclusions)
		{
			// Except also removes duplicate words, so a repeated word contributes its letter only
			// once.
			var words = name.ToUpperInvariant().Split(' ').Except(exclusions);
			var result = new StringBuilder();

			foreach (var word in words)
			{
				result.Append(word[0]);
			}

			return result.ToString();
		}

		/// <summary>
		/// Получает сокращённое название организационной единицы
		/// </summary>
		/// <returns>Для вышестоящих управлений - сокращение наименования организационной единицы.<br/>
		/// Для средних - сокращение наименования комиссии либо номер подразделения.<br/>
		/// В остальных случаях - инициалы руководителя.</returns>
		public static string ToShortName(this OrgUnit self)
		{
			// A null unit gives an empty string, so callers can format a missing unit without
			// checks.
			if (self == null)
			{
				return "";
			}

			switch (self.Level)
			{
				case OrgUnitLevel.Top:
					// The match is case-sensitive; a top-level unit whose name lacks "Управление"
					// falls through to the boss initials below.
					if (self.Name.Contains("Управление"))
					{
						return GetAbbreviation(self.Name, Prepositions);
					}

					break;
				case OrgUnitLevel.Middle:
					// Commission names also drop the word "КОМИССИЯ", which Prepositions keeps.
					if (self.Name.Contains("Комиссия"))
					{
						return GetAbbreviation(self.Name, Exclusions);
					}
					// A middle unit that is not a commission always returns here, preferring its
					// number to its name.
					return self.Number ?? self.Name;
			}

			// Bottom-level units and top units without "Управление" reach this line; with no boss
			// the result is empty.
			return self.Boss?.GetInitials() ?? "";
		}

		/// <summary>
		/// Получает полное название организационной единицы с указанием вышестоящего подразделения
		/// </summary>
		/// <returns>Если организационную единица - нижнего уровня, и у неё указано вышестоящее подразделение, то
		/// к имени организационной единицы добавляется имя вышестоящего подразделения, указанное в соответствующем поле объекта.</returns>
		public static string ToFullNameWithHiLevelOrgUnit(this OrgUnit self)
		{
			if (self == null)
			{
				return "";
			}

			// Uses DisplayName on both sides, unlike GetFullName, which uses Name.
			return self.Level == OrgUnitLevel.Bottom && self.HiLevelOrgUnit != null
				? self.Name + ", " + self.HiLevelOrgUnit.DisplayName
				: self.DisplayName;
		}

		/// <summary>
		/// Получает ФИО (с инициалами) руководителя организационной единицы
		/// </summary>
		/// <returns>Фамилия с инициалами руководителя, для директората - описание оргединицы</returns>
		public static string GetBossName(this OrgUnit self)
		{
			// No null check on self; for a "Директорат" the description is returned even when a
			// boss is set, and without a boss the result is null.
			return self.Type == "Директорат" ? self.Description : self.Boss?.GetLastNameWithInitials();
		}

		/// <summary>
		/// Получает полное название организационной единицы
		/// </summary>
		/// <returns>
		/// Если организационная единица нижнего уровня и имеет указание на вышестоящее подразделение организационной структуры,
		/// то к имени организационной единицы добавляется имя вышестоящего подразделения,
		/// указанное в соответствующем поле
		/// </returns>
		public static string GetFullName(this OrgUnit self)
		{
			return self.Level == OrgUnitLevel.Bottom && self.HiLevelOrgUnit != null ? $"{self.Name}, {self.HiLevelOrgUnit.Name}" : self.Name;
		}

		/// <summary>
		/// The access holder id is derived from the unit id with a fixed XOR key, so changing
		/// OrgUnit.AccessHolderXorId changes every derived id.
		/// </summary>
		public static Guid GetAccessHolderId(this OrgUnit self) =>
			self.Id.Xor(OrgUnit.AccessHolderXorId);

		public static bool IsMiddleOrTop(this OrgUnit self) => self.Level switch
		{
			OrgUnitLevel.Top or OrgUnitLevel.Middle => true,
			_ => false,
		};
	}
}
