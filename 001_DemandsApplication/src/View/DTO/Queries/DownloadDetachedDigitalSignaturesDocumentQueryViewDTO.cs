/*
 * Detached-signatures download query with no fields beyond the document ids.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadDetachedDigitalSignaturesDocumentQueryViewDTO : DocumentQueryViewDTO { }
