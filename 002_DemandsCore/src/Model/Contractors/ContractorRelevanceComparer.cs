using Demands.Core.Model.Extensions;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Contractors
{
    /// <summary>
    /// Orders contractors by how well they match a search term, with lower weights sorting first in
    /// an ascending sort.
    /// </summary>
    public class ContractorRelevanceComparer : IComparer<Contractor>
    {
        private readonly string _term;

        public ContractorRelevanceComparer(string term)
        {
            _term = term;
        }

        public int Compare(Contractor x, Contractor y)
        {
            return CalcWeight(x).CompareTo(CalcWeight(y));
        }

        /// <summary>
        /// Returns 0 when Name starts with the term, 1 when ShortName does, 2 when Matches
        /// succeeds, and 3 otherwise. Prefix checks ignore case. For example, with term "ab", the
        /// name "Abc" weighs 0.
        /// </summary>
        public int CalcWeight(Contractor c)
        {
            if (c != null && !_term.IsNullOrEmpty())
            {
                if (c.Name.StartsWith(_term, StringComparison.OrdinalIgnoreCase))
                    return 0;

                if (c.ShortName.StartsWith(_term, StringComparison.OrdinalIgnoreCase))
                    return 1;

                if (c.Matches(_term))
                    return 2;
            }

            // A null contractor or an empty term always weighs 3, so such contractors tie and sort
            // last.
            return 3;
        }
    }
}
