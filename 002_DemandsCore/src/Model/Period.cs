/*
 * Date range whose start or finish may be left open; a null bound means the range is unbounded on
 * that side, and both null means it is not defined. Equality comes from ValueObject and from
 * Equals(Period), which compare both dates. Ordering looks only at StartDate, with a null start
 * ranked first. Contains tests dates and ranges inclusively, AsDaysEnumerable expands a closed
 * range into days, and the static ToString formats any pair of bounds.
 */
using System;
using System.Collections.Generic;

namespace Demands.Core.Model
{
    public class Period : ValueObject, IEquatable<Period>, IComparable<Period>, IComparable
    {
        /// <summary>
        /// Shared instance with both bounds null; Contains is false on it for every date.
        /// </summary>
        public static readonly Period NotDefined = new Period();
        public DateTime? StartDate { get; init; }
        public DateTime? FinishDate { get; init; }

        public bool IsNotDefined => StartDate is null && FinishDate is null;
        public bool IsFullyDefined => StartDate is not null && FinishDate is not null;
        public bool IsSingleDate => StartDate is not null && FinishDate is not null && StartDate == FinishDate;
        
        protected override IEnumerable<object> GetAtomicValues()
        {
            yield return StartDate;
            yield return FinishDate;
        }

        public bool Equals(Period other)
        {
            if (other is null)
            {
                return false;
            }
            
            if (other.StartDate != StartDate)
            {
                return false;
            }

            if (other.FinishDate != FinishDate)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return ToString(StartDate, FinishDate);
        }

        /// <summary>
        /// Bounds are inclusive: for 1–10 Jan, both 1 Jan and 10 Jan are inside, and with a null
        /// start any date up to 10 Jan is inside.
        /// </summary>
        public bool Contains(DateTime date)
        {
            if (StartDate is null && FinishDate is null)
            {
                return false;
            }

            if (StartDate is null && FinishDate is not null)
            {
                return date <= FinishDate;
            }
            
            if (FinishDate is null && StartDate is not null)
            {
                return date >= StartDate;
            }

            // When both bounds are set, the date must lie between them, so a range whose finish is
            // before its start contains no date.
            if (date >= StartDate)
            {
                return date <= FinishDate;
            }

            return false;
        }

        public bool Contains(Period period)
        {
            if (period.StartDate is null && period.FinishDate is null)
            {
                return false;
            }
            
            // If the given range is open at one end, only its set bound is tested. For this = 1–10
            // Jan, a range { Start = null, Finish = 5 Jan } therefore counts as contained.
            if (period.StartDate is null)
            {
                return Contains(period.FinishDate.Value);
            }
            
            if (period.FinishDate is null)
            {
                return Contains(period.StartDate.Value);
            }

            // For a closed range, both of its bounds must fall inside this one.
            if (Contains(period.StartDate.Value))
            {
                return Contains(period.FinishDate.Value);
            }

            return false;
        }

        public virtual int CompareTo(Period other)
        {
            if (other is null)
            {
                // A null other ranks below any period that has a start, and equal to a period
                // whose start is null.
                return StartDate is null ? 0 : 1;
            }
            
            // Допустим, null - это минус бесконечность, таким образом
            // сравнение между { StartDate = 1, FinishDate = null} и { StartDate = 1, FinishDate = 1} даст 0
            
            // Кейс 1 - Дата бесконечности, нужно определить, что периоды равны
            if (other.StartDate is null && StartDate is null)
            {
                return 0;
            }
            
            // Кейс 2 - Если это не бесконечность, то данный объект "меньше"
            if (StartDate is null)
            {
                return -1;
            }

            if (other.StartDate is null)
            {
                return 1;
            }
            
            // Only start dates decide the order, so two ranges with the same start compare as 0
            // whatever their finish dates.
            return StartDate.Value.CompareTo(other.StartDate.Value);
        }
        
        int IComparable.CompareTo(object obj)
        {
            // A non-Period argument becomes null through 'as' and is compared as if it were a null
            // period.
            return CompareTo(obj as Period);
        }

        public IEnumerable<DateTime> AsDaysEnumerable()
        {
            // A range with an open bound gives an empty sequence rather than an endless one.
            if (!this.StartDate.HasValue || !this.FinishDate.HasValue)
                return Array.Empty<DateTime>();

            // TimeSpan.Days counts whole days only. Start 1 Jan 00:00 and finish 3 Jan 12:00 give
            // 2, so the result is 1, 2 and 3 Jan, each with the start's time of day. A finish
            // before the start gives just the start date.
            var daysCount = (this.FinishDate.Value - this.StartDate.Value).Days;
            var dates = new List<DateTime> { StartDate.Value };
            for (int i = 0; i < daysCount; i++)
            {
                dates.Add(StartDate.Value.AddDays(i + 1));
            }
            return dates;
        }

        /// <summary>
        /// The dates use the current culture's month names through the dd MMMM yyyy format; a range
        /// open at one end prints only the bound that is set.
        /// </summary>
        public static string ToString(DateTime? startDate, DateTime? finishDate)
        {
            if (startDate == null && finishDate == null)
            {
                return "Не задан";
            }
            
            if (startDate != null && finishDate == null)
            {
                return $"с {startDate.Value:dd MMMM yyyy}";
            }

            if (startDate == null && finishDate != null)
            {
                return $"по {finishDate.Value:dd MMMM yyyy}";
            }

            return $"с {startDate.Value:dd MMMM yyyy} по {finishDate.Value:dd MMMM yyyy}";
        }
    }
}
