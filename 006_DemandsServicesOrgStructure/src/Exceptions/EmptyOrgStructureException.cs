/*
 * Exception with a fixed message for an organization that is empty.
 */
namespace Demands.Services.OrgStructure.Exceptions;

public class EmptyOrgStructureException() : Exception("Organization is empty");
