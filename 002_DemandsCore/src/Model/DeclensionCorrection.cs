/*
 * Entity holding the forms of a word in each grammatical case for a text of a given type, with
 * every case optional. Trim removes surrounding whitespace from each form.
 */
using System;

namespace Demands.Core.Model;

/// <summary>
/// Заданный склонения в родительном и творительном падежах для должности или подразделения 
/// </summary>
public sealed class DeclensionCorrection : Entity
{
    public TextType TextType { get; set; }
    public string? Nominative { get; set; }
    public string? Genitive { get; set; }
    public string? Dative { get; set; }
    public string? Accusative { get; set; }
    public string? Instrumental { get; set; }
    public string? Prepositional { get; set; }

    public void Trim()
    {
        // Null-conditional calls keep unset cases null rather than turning them into empty
        // strings.
        Nominative = Nominative?.Trim();
        Genitive = Genitive?.Trim();
        Dative = Dative?.Trim();
        Accusative = Accusative?.Trim();
        Instrumental = Instrumental?.Trim();
        Prepositional = Prepositional?.Trim();
    }
}
