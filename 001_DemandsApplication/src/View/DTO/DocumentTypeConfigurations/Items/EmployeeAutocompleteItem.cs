/*
 * Employee autocomplete item that adds nothing to the base card.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

public class EmployeeAutocompleteItem : AutocompleteItem
{
}
