/*
 * Wraps one suggested value with the title, subtitle, image and comment an autocomplete list
 * shows, plus an availability flag that callers can switch off with a reason and back on.
 */
using System;

namespace Demands.Application.Autocompletes
{
    public class AutocompleteItem<T>
    {
        public T Value
        {
            get;
            set;
        }

        public bool IsAvailable
        {
            get;
            set;
        }

        public int RelevanceScore
        {
            get;
            set;
        }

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

        public string ImageUrl
        {
            get;
            set;
        }

        public string Comment
        {
            get;
            set;
        }
        
        /// <summary>
        /// The parameterless constructor leaves IsAvailable false, unlike the value constructor,
        /// which sets it true.
        /// </summary>
        public AutocompleteItem()
        {
        }

        public AutocompleteItem(T value)
        {
            IsAvailable = true;
            Value = value;
        }

        /// <summary>
        /// The reason is stored only when the item is still available, so a second call on an
        /// unavailable item keeps the first reason.
        /// </summary>
        public void SetUnavailable(string reason)
        {
            if (IsAvailable)
            {
                IsAvailable = false;
                Comment = reason;
            }
        }

        /// <summary>
        /// Comment is cleared only when switching back from unavailable, so a comment on an already
        /// available item stays.
        /// </summary>
        public void SetAvailable()
        {
            if (IsAvailable == false)
            {
                IsAvailable = true;
                Comment = String.Empty;
            }
        }                
    }
}
