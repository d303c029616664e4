/*
 * Finds document types matching a search term and returns them as API DTOs.
 */
using System.Collections.Generic;
using Demands.DTO;

namespace Demands.Application.Public.Api
{
    public interface IDocumentTypeApiService
    {
        List<DocumentTypeApiDTO> Search(string term);
    }
}
