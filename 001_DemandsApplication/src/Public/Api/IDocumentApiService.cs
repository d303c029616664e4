/*
 * Public API for documents: a blank create command for a document type, details by id or by
 * number, history, executable commands and their execution, number reservation and downloads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.DTO;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;
using Demands.DTO.Search;
using DocumentCommandApiDTO = Demands.DTO.Command.DocumentCommandApiDTO;

namespace Demands.Application.Public.Api
{
    public interface IDocumentApiService
    {
        CreateDemandCommandApiDTO Blank(Guid documentTypeId);

        Task<DocumentDetailsApiDTO> GetDetails(Guid id, bool checkAccess);

        Task<List<DocumentCommandApiDTO>> GetExecutableCommands(Guid documentId);

        Task<DocumentDetailsApiDTO> GetDetails(string documentNumber, bool checkAccess);

        Task ExecuteCommand(DocumentCommandApiDTO apiDTO);

        /// <summary>
        /// Synchronous, unlike most members here, and returns the reserved number as a string.
        /// </summary>
        string ReserveNumber();
        
        Task<List<DocumentHistoryItemApiDTO>> GetHistory(Guid id, bool checkAccess);

        /// <summary>
        /// The only member here that takes a cancellation token.
        /// </summary>
        Task<AttachmentFile> Download(DownloadDocumentApiDTO dto, CancellationToken ct);
    }
}
