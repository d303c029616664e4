using Demands.Core.Data.DTO;

namespace Demands.Application.View.DTO;

/// <summary>
/// Maps declension corrections between the stored form and the view, case by case; the view's
/// forms are trimmed on the way in, as <see cref="Demands.Core.Model.DeclensionCorrection.Trim"/> does.
/// </summary>
public static class DeclensionCorrectionViewDTOExtensions
{
    public static DeclensionCorrectionViewDTO ToViewDTO(this DeclensionCorrectionDataDTO self) => new()
    {
        Id = self.Id,
        TextType = self.TextType,
        Nominative = self.Nominative,
        Genitive = self.Genitive,
        Dative = self.Dative,
        Accusative = self.Accusative,
        Instrumental = self.Instrumental,
        Prepositional = self.Prepositional
    };

    public static DeclensionCorrectionDataDTO ToDataDTO(this DeclensionCorrectionViewDTO self) => new()
    {
        Id = self.Id,
        TextType = self.TextType,
        Nominative = self.Nominative?.Trim(),
        Genitive = self.Genitive?.Trim(),
        Dative = self.Dative?.Trim(),
        Accusative = self.Accusative?.Trim(),
        Instrumental = self.Instrumental?.Trim(),
        Prepositional = self.Prepositional?.Trim()
    };
}
