/*
 * Settings for retroactive registration: the strategy type, an optional fraction number separator
 * and an optional reservation count.
 */
namespace Demands.Core.Model.Registries
{
    public class RetroactiveRegistrationStrategy
    {
        public RetroactiveRegistrationStrategyType Type { get; set; }
        public string? FractionNumberSeparator { get; set; }
        public int? ReservationCount { get; set; }
    }
}
