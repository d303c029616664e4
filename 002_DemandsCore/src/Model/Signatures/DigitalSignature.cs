namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Цифровая подпись.
    /// </summary>
    public class DigitalSignature : ValueObject
    {
        /// <summary>
        /// Значение подписи в DER-формате, кодированное base64
        /// </summary>
        public string Value { get; set; } = null!;

        /// <summary>
        /// Серийный номер сертификата
        /// </summary>
        public string SerialNumber { get; set; } = null!;

        /// <summary>
        /// Id подписываемого файла.
        /// </summary>
        public Guid SignedFileId { get; set; }

        /// <summary>
        /// Signature type is left out of GetAtomicValues, so two signatures differing only in type
        /// compare equal.
        /// </summary>
        public DigitalSignatureType SignatureType { get; set; }

        /// <summary>
        /// Получить подпись в виде потока байт.
        /// </summary>
        public virtual MemoryStream GetStream() => new(Convert.FromBase64String(Value));

        /// <summary>
        /// Получить подпись как массив байт.
        /// </summary>
        public byte[] GetBytes() => Convert.FromBase64String(Value);

        /// <summary>
        /// Equality uses value, certificate serial number and signed file only.
        /// </summary>
        protected override IEnumerable<object?> GetAtomicValues()
        {
            yield return Value;
            yield return SerialNumber;
            yield return SignedFileId;
        }
    }
}
