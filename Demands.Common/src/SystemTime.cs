namespace Demands.Common;

/// <summary>
/// The clock every part reads; a test may replace <see cref="NowProvider"/> to fix the time.
/// </summary>
public static class SystemTime
{
    public static Func<DateTime> NowProvider { get; set; } = () => DateTime.Now;

    public static DateTime Now => NowProvider();

    public static DateTime Today => Now.Date;
}
