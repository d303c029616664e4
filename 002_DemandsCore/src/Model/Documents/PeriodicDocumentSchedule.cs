namespace Demands.Core.Model.Documents;

/// <summary>
/// Periodic document schedule.
/// </summary>
public class PeriodicDocumentSchedule : ValueObject
{
	/// <summary>
	/// The time of first document start.
	/// </summary>
	public required DateTime StartTime { get; set; }

	/// <summary>
	/// The period.
	/// </summary>
	public required SchedulePeriod Period { get; set; }
	
	/// <summary>
	/// Get next start time.
	/// </summary>
	public DateTime GetNextStartTime(int shift)
	{
		// Shift counts periods from StartTime, not from the last run. Example: StartTime 31 Jan,
		// Month, shift 1 gives 28 or 29 Feb, because AddMonths clamps to the month's end. A value
		// outside the four arms throws.
		return Period switch
		{
			SchedulePeriod.Month => StartTime.AddMonths(shift),
			SchedulePeriod.Quarter => StartTime.AddMonths(shift * 3),
			SchedulePeriod.HalfYear => StartTime.AddMonths(shift * 6),
			SchedulePeriod.Year => StartTime.AddYears(shift)
		};
	}
	
	/// <summary>
	/// Two schedules are equal when both start time and period match.
	/// </summary>
	protected override IEnumerable<object?> GetAtomicValues()
	{
		yield return StartTime;
		yield return Period;
	}
}
