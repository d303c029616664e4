/*
 * Produces only a fixed history text for multicast announcements. CanCreate returns false, and
 * history text needs an item whose type equals the enum member's name.
 */
using System;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    public class MulticastAnnouncementNoteStickerFactory : NoteStickerFactory<IEndApprovementCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<IEndApprovementCommand> source)
        {
            return false;
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<IEndApprovementCommand> source)
        {
            // A missing profile history item yields null, which fails the comparison.
            return source.ProfileHistoryItem?.Type == nameof(ProfileHistoryItemType.MulticastAnnouncement);
        }
        
        protected override String GetSimpleTextTemplate(NoteStickerSource<IEndApprovementCommand> source, Core.Model.ProfileHistoryItem profileHistoryItem = null)
        {
            return "Рассылка объявления.";
        }
    }
}
