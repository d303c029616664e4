/*
 * Prototype-blank query carrying only the inherited document identifiers.
 */
namespace Demands.Application.View.DTO.Queries;
public class GetPrototypeBlankQueryViewDTO : DocumentQueryViewDTO { }
