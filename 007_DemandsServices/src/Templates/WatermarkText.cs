/*
 * Holds the three text lines of a watermark, each empty unless set at initialization, and returns
 * them as new lists.
 */
using System.Collections.Generic;

namespace Demands.Services.Templates;

public class WatermarkText
{
    /// 7 Март 2024 / 16:46 Могилёв
    /// Иванов Иван
    /// ООО Ромашка
    public string FirstLine { get; init; } = string.Empty;

    /// 645603 / 27.02.2024
    public string SecondLine { get; init; } = string.Empty;

    /// подпись Иванова
    public string ThirdLine { get; init; } = string.Empty;

    public List<string> GetAllLines() => new List<string> {FirstLine, SecondLine, ThirdLine};

    /// <summary>
    /// Leaves out SecondLine and keeps the order first, then third.
    /// </summary>
    public List<string> GetFirstAndThirdLines() => new List<string> {FirstLine, ThirdLine};
}
