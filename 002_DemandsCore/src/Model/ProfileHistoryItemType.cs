/*
 * String keys for profile history item types. Most values come from nameof, so each such value
 * equals its member name, and renaming the member changes the string it yields.
 */
namespace Demands.Core.Model
{
    public static class ProfileHistoryItemType
    {
        public const string SendDiscussionMessage = nameof(SendDiscussionMessage);
        public const string MulticastAnnouncement = nameof(MulticastAnnouncement);
        public const string StartImplementationCommand = nameof(StartImplementationCommand);
        public const string StartVerificationCommand = nameof(StartVerificationCommand);
        public const string DistributeOrder = nameof(DistributeOrder);
        public const string DistributeOrderAcquaintance = nameof(DistributeOrderAcquaintance);
        public const string CollectWetSignatureAcquaintance = nameof(CollectWetSignatureAcquaintance);
        public const string CollectWetSignatureRatification = nameof(CollectWetSignatureRatification);
        /// <summary>
        /// Here the value is a fixed literal that differs from the member name, so renaming this
        /// constant keeps its value. Any match has to use the string, not the constant's name.
        /// </summary>
        public const string CollectWetSignature = "CollectSenderWetSignature";
        public const string RegisterOrder = nameof(RegisterOrder);
        public const string AdditionalAgreementsTransfer = nameof(AdditionalAgreementsTransfer);
    }
}
