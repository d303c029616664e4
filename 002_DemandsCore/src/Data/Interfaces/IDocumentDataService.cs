using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    /// <summary>
    /// Provides access to information about documents.
    /// </summary>
    public interface IDocumentDataService
    {
        /// <summary>
        /// Gets details about document with the specified <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Document unique identifier.</param>
        /// <returns>Details about requested document or <c>NULL</c> if specified document does not exist.</returns>
        Task<DocumentDetailsDataDTO> GetDetails(Guid id);

        /// <summary>
        /// Gets information about document with the specified <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Document unique identifier.</param>
        /// <returns>Information about requested document or <c>NULL</c> if specified document does not exist.</returns>
        Task<DocumentDataDTO> Get(Guid id);

        /// <summary>
        /// Gets information about document with specified <paramref name="fullNumber"/>.
        /// </summary>
        /// <param name="fullNumber">Full unique document number.</param>
        /// <returns>Information about requested document or <c>NULL</c> if specified document does not exist.</returns>
        Task<DocumentDataDTO> GetByNumber(string fullNumber);

        /// <summary>
        /// Gets unique document identifier by its numbers.
        /// </summary>
        /// <param name="documentNumber">Document number.</param>
        /// <returns>Unique document identifier or <c>NULL</c> if document with specified number does not exists.</returns>
        Task<Guid?> GetIdByNumber(string documentNumber);

        /// <summary>
        /// Gets basic information about document (it's "link" on another document) derived by its number and date.
        /// </summary>
        /// <param name="referenceNumber">Reference number.</param>
        /// <param name="referenceDate">Reference date.</param>
        /// <returns>Information about requested document or <c>NULL</c> if specified document does not exist.</returns>
        Task<DocumentInfoDataDTO> GetCorrespondence(string referenceNumber, DateTime referenceDate);

        /// <summary>
        /// Gets information about documents with specified <paramref name="documentNumbers"/>.
        /// </summary>
        /// <param name="documentNumbers">Numbers of documents.</param>
        Task<List<DocumentInfoDataDTO>> GetInfosByNumbers(IEnumerable<string> documentNumbers);

        /// <summary>
        /// Gets document snapshot.
        /// </summary>
        /// <param name="snapshotId">Unique identifier of document snapshot.</param>
        /// <returns>Document snapshot or <c>NULL</c> if it doesn't exists.</returns>
        Task<DocumentDataDTO> GetSnapshot(Guid snapshotId);
    }
}
