using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Подпись.
    /// </summary>
    public class Signature : Entity, IReadOnlySignature
    {
        /// <summary>
        /// Время создания подписи.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Профиль подписавшего.
        /// </summary>
        public Profile SignerProfile { get; set; } = null!;
        
        /// <summary>
        /// Derived from the signer profile's appointment, so SignerProfile must be set before this
        /// is read.
        /// </summary>
        public Appointment Signer => SignerProfile.Appointment;

        /// <summary>
        /// Комментарий к подписи. Хранится на случай решения/отзыва.
        /// </summary>
        public string? Comment { get; set; }

        /// <summary>
        /// Доверенность.
        /// </summary>
        public Procuration? Procuration { get; set; }

        /// <summary>
        /// Цифровая подпись.
        /// </summary>
        public DigitalSignature? Digital { get; set; }

        /// <summary>
        /// Программный список.
        /// </summary>
        public ScratchList? ScratchList { get; set; }
    }
}
