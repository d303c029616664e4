/*
 * Checks that a profile id is rebuilt the same from its type, employee and appointment, and that a
 * work schedule's breaks count as valid only when they do not overlap.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Tests;

public class ProfileAndScheduleTests
{
    [Fact]
    public void Profile_id_is_rebuilt_from_employee_appointment_and_type()
    {
        var employee = Guid.NewGuid();
        var appointment = Guid.NewGuid();

        // The same inputs give the same id, while a different type or a different appointment
        // gives another id.
        var personal = Profile.GenerateId(ProfileType.Personal, employee, appointment);
        Assert.Equal(personal, Profile.GenerateId(ProfileType.Personal, employee, appointment));
        Assert.NotEqual(personal, Profile.GenerateId(ProfileType.Substitute, employee, appointment));
        Assert.NotEqual(personal, Profile.GenerateId(ProfileType.Personal, employee, Guid.NewGuid()));
    }

    [Fact]
    public void Work_schedule_breaks_must_lie_inside_and_not_overlap()
    {
        Assert.True(WorkSchedule.Default.AllBreaksValid);
        Assert.Equal(TimeSpan.FromHours(8), WorkSchedule.Default.WorkDuration());

        // A nine-to-six day with breaks from 12:00 to 13:00 and from 12:30 to 14:00, which overlap
        // by half an hour.
        var overlapping = new WorkSchedule(TimeSpan.FromHours(9), TimeSpan.FromHours(18))
        {
            Breaks =
            [
                new WorkScheduleBreak { StartTime = TimeSpan.FromHours(12), FinishTime = TimeSpan.FromHours(13) },
                new WorkScheduleBreak { StartTime = TimeSpan.FromHours(12.5), FinishTime = TimeSpan.FromHours(14) }
            ]
        };
        Assert.False(overlapping.AllBreaksValid);
        // The second break now starts at 13:00, exactly when the first ends, and the breaks become
        // valid: touching breaks do not count as overlapping.
        overlapping.Breaks[1] = new WorkScheduleBreak { StartTime = TimeSpan.FromHours(13), FinishTime = TimeSpan.FromHours(14) };
        Assert.True(overlapping.AllBreaksValid);
    }
}
