namespace Demands.Core.Model;

/// <summary>
/// Phrase is free text. The other members split name parts by gender and by last, first or middle
/// name.
/// </summary>
public enum TextType
{
    Phrase,
    FemaleLastName,
    FemaleFirstName,
    FemaleMiddleName,
    MaleLastName,
    MaleFirstName,
    MaleMiddleName,

    // Aliases: names other parts use for the members above (same values).
    FirstLetterLowercase = Phrase // read by DeclensionExtensions: free text
}
