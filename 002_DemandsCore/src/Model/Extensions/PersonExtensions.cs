/*
 * Formats a person's name as initials, as last name with initials or as a full name, and matches
 * employees against a search term.
 */
using Demands.Core.Model.Organization;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class PersonExtensions
    {
        public static bool MatchesByFullName(this IEmployee self, string term)
        {
            // A null employee never matches. The term is split on single spaces, and every piece
            // is passed to ContainsAll against "LastName FirstName MiddleName".
            return self is not null && self.GetFullName().ContainsAll(term.Split(' ').ToArray());
        }

		public static string GetInitials(this IPerson self)
		{
			if (self.FirstName.IsNullOrEmpty())
			{
				return string.Empty;
			}

			var firstInitial = self.FirstName[0] + ".";
			var secondInitial = !self.MiddleName.IsNullOrEmpty() ? self.MiddleName[0] + "." : string.Empty;

			return firstInitial + secondInitial;
		}

		public static string GetLastNameWithInitials(this IPerson self)
		{
			return !self.LastName.IsNullOrEmpty() ? $"{self.LastName} {self.GetInitials()}" : self.GetInitials();
		}

		public static string GetInitialsWithLastName(this IPerson self)
		{
			return !self.LastName.IsNullOrEmpty() ? $"{self.GetInitials()} {self.LastName}" : self.GetInitials();
		}

		public static string GetFullName(this IPerson self)
		{
			// Empty parts keep their separators, so a missing middle name leaves a trailing space.
			return $"{self.LastName} {self.FirstName} {self.MiddleName}";
		}
    }
}
