using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Registries;

public enum RetroactiveRegistrationStrategyType
{
    /// <summary>
    /// Each Display name is the label read for that strategy.
    /// </summary>
    [Display(Name = "Стратегия с резервированием")]
    ReserveAdditionalNumbers,
        
    [Display(Name = "Стратегия с разделителем")]
    AddFractionNumber,
        
    [Display(Name = "Комбинированная стратегия")]
    Combined,

    // Aliases: names other parts use for the members above (same values).
    [Display(Name = "Стратегия с резервированием")]
    Continue = ReserveAdditionalNumbers, // read by CounterComponentType: reserves a number of the ordinary counter
    [Display(Name = "Стратегия с разделителем")]
    Fraction = AddFractionNumber // read by CounterComponentType: last number plus a fraction
}
