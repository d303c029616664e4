/*
 * Holds short lowercase Russian labels for document kinds as static readonly strings rather than
 * constants, so they are read at run time instead of being copied into callers. Entries ending in
 * _0 are composite format strings with a {0} slot, while their plain counterparts are fixed
 * abbreviations.
 */
namespace Demands.Core.Model.DocumentTypes
{
	public static class DocumentTypeHint
	{
		public static readonly string MeetingProtocol = "протокол";
		public static readonly string Demand = "служебная";
		public static readonly string Notification = "уведомление";
		public static readonly string Announcement = "объявление";
		public static readonly string Errand = "поручение";
		/// <summary>
		/// Expects one format argument, e.g. string.Format(IncomingCorrespondence_0, "12") yields
		/// "вх. 12".
		/// </summary>
		public static readonly string IncomingCorrespondence_0 = "вх. {0}";
		public static readonly string IncomingCorrespondence = "вх. кор.";
		public static readonly string OutgoingCorrespondence_0 = "исх. {0}";
		public static readonly string OutgoingCorrespondence = "исх. кор.";
		public static readonly string SickList = "больничный";
		public static readonly string AdditionalApprovement = "доп. согл.";
		public static readonly string Payment = "оплата";
		public static readonly string Purchase = "закупка";
		public static readonly string Order = "приказ";
		public static readonly string Directive = "распоряжение";
		public static readonly string Deviation = "отступление";
		public static readonly string Document = "документ";
		public static readonly string Request = "заявление";
		public static readonly string Approvement = "согласование";
		public static readonly string BypassList = "обходной";
		public static readonly string Act = "акт";
		public static readonly string List = "список";
	}
}
