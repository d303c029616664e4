/*
 * Stores the six grammatical case forms of one text, tied to a text type. Only Id stays settable;
 * the other members are init-only.
 */
using System;
using Demands.Core.Model;

namespace Demands.Application.View.DTO;

public class DeclensionCorrectionViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public TextType TextType { get; init; }
    public string Nominative { get; init; }
    public string Genitive { get; init; }
    public string Dative { get; init; }
    public string Accusative { get; init; }
    public string Instrumental { get; init; }
    public string Prepositional { get; init; }
}
