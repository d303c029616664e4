namespace Demands.Common;

/// <summary>
/// The clock every part reads.
/// </summary>
public static class SystemTime
{
    public static Func<DateTime> NowProvider { get; } = () => DateTime.Now;

    public static DateTime Now => NowProvider();

    public static DateTime Today => Now.Date;
}
