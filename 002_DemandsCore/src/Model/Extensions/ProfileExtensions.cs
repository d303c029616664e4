/*
 * Builds Signature records without setting Digital. GetSignature stamps the profile with the
 * current SystemTime, while GetAuthorSignature attributes the signature to the document's author
 * at its creation date.
 */
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions
{
	public static class ProfileExtensions
	{
		public static Signature GetSignature(this Profile self, string comment = null)
		{
			var result = new Signature()
			{
				Time = SystemTime.Now,
				SignerProfile = self,
				Comment = comment,
			};

			return result;
		}

		public static Signature GetAuthorSignature(this Document self, string comment = null)
		{
			return new Signature()
			{
				Time = self.CreateDate,
				SignerProfile = self.AuthorProfile,
				Comment = comment,
			};
		}
	}
}
