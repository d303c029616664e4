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
    Combined
}
