/*
 * Holds a titled, subtitled group of autocomplete items for one value type; the constructor starts
 * Items as an empty list so callers can add to it at once.
 */
using System.Collections.Generic;

namespace Demands.Application.Autocompletes
{
    public class AutocompleteGroup<T>
    {
        public string Title
        {
            get;
            set;
        }

        public string Subtitle
        {
            get;
            set;
        }

        public List<AutocompleteItem<T>> Items
        {
            get;
            set;
        }        

        public AutocompleteGroup()
        {
            Items = new List<AutocompleteItem<T>>();
        }
    }
}
