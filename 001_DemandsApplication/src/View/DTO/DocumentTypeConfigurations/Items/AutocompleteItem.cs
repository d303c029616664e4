/*
 * Autocomplete entry: a card type name, which defaults to EntityCard, plus Data holding an id, a
 * text and a description.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

public class AutocompleteItem
{
    public string Type { get; set; } = "EntityCard";
    public ItemData Data { get; set; }

    /// <summary>
    /// Leaves Data null; only the three-argument constructor fills it.
    /// </summary>
    public AutocompleteItem()
    {
    }

    public AutocompleteItem(Guid id, string text, string description)
    {
        Data = new ItemData()
        {
            Id = id,
            Text = text,
            Description = description
        };
    }

    public class ItemData
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
