namespace Demands.Core.Data.Interfaces
{
    /// <summary>
    /// Provides generation new document numbers.
    /// </summary>
    public interface IDocumentNumberDataService
    {
        /// <summary>
        /// Generates new document number by such combination of organizational unit and document numerator.
        /// </summary>
        /// <param name="prefix">Document numerator.</param>
        /// <returns>Reserved document number.</returns>
        int ReserveNumber(string prefix);

        /// <summary>
        /// Generates new unique number by specified <paramref name="context"/> and <paramref name="date"/>.
        /// </summary>
        /// <param name="context">Generation context.</param>
        /// <param name="date">Generation date.</param>
        /// <param name="skipCount">The number of free numbers on which the increment should be performed.</param>
        /// <returns>The generated number; NULL if it wasn't generated.</returns>
        int? ReserveRegistrationNumber(string context, DateTime date, int skipCount);

        /// <summary>
        /// Gets last generated using <see cref="ReserveRegistrationNumber"/> number by specified <paramref name="context"/> and <paramref name="date"/>.
        /// </summary>
        /// <param name="context">Generation context.</param>
        /// <param name="date">Generation date.</param>
        /// <returns>The generated number; NULL if it wasn't generated.</returns>
        int? GetLastRegistrationNumber(string context, DateTime date);

        /// <summary>
        /// Sets the specified number by specified <paramref name="context"/>, <paramref name="date"/>. Meaning that the next generated number after this action will be greater than the specified.
        /// </summary>
        /// <param name="context">Generation context.</param>
        /// <param name="date">Generation date.</param>
        /// <param name="newMaxValue">The number to be added.</param>
        /// <returns><c>TRUE</c> if the specified number is added or the already added is greater; <c>FALSE</c> if the sequence does not exist.</returns>
        bool TrySetNumberByContext(string context, DateTime date, int newMaxValue);
    }
}
