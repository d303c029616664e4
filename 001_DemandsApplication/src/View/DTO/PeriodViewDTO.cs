/*
 * Holds a date range in which either end may be missing.
 */
using System;

namespace Demands.Application.View.DTO
{
    public class PeriodViewDTO : ViewDTO
    {
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
    }
}
