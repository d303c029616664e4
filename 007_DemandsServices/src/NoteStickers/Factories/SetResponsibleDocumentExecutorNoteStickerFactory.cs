/*
 * Builds the Russian note-sticker text for a receiver whose appointment matches the one that set a
 * document's responsible executors. Both template methods get the slot's end responsibles. They
 * address the reader as "вас" when that appointment is the only responsible, and otherwise list
 * surnames with initials in the dative case. The full template also checks the document history
 * for an accept or take-in-work by the same appointment close in time, so those actions read as
 * one sentence. The "[author]" and "[ending]" markers stay in the returned template.
 */
using System;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories;

public class SetResponsibleDocumentExecutorNoteStickerFactory : NoteStickerFactory<SetResponsibleDocumentCommand>
{
    protected override bool CanCreate(NoteStickerSource<SetResponsibleDocumentCommand> source)
    {
        return source.HistoryItem.Profile.Appointment == source.Receiver.Appointment;
    }

    protected override string GetSimpleTextTemplate(
        NoteStickerSource<SetResponsibleDocumentCommand> source,
        ProfileHistoryItem profileHistoryItem)
    {
        var responsibles = source.Command.Slot.GetEndResponsibles(true);
        // The count check runs first, so Single never sees an empty or multi-item list and cannot
        // throw.
        var theyIsYou = responsibles.Count == 1 && responsibles.Single() == source.HistoryItem.Profile.Appointment;
        var who = theyIsYou
            ? "вас"
            : responsibles
                .Select(x => Language.Declension.LastNameWithInitials(x.Employee, DeclensionCase.Dative))
                .ToSeparatedString(", ");
        // The plural wording is chosen only for more than one responsible. An empty list falls to
        // the singular branch with an empty name.
        var whoAre = theyIsYou
            ? "являетесь ответственным по документу."
            : responsibles.Count > 1
                ? $"назначил[ending] ответственными {who}."
                : $"назначил[ending] {who} ответственным.";

        return $"[author] {whoAre}";
    }

    protected override string GetTextTemplate(NoteStickerSource<SetResponsibleDocumentCommand> source)
    {
        var responsibles = source.Command.Slot.GetEndResponsibles(true);
        var theyIsYou = responsibles.Count == 1 && responsibles.Single() == source.HistoryItem.Profile.Appointment;
        var who = theyIsYou
            ? "вас"
            : responsibles
                .Select(x => Language.Declension.LastNameWithInitials(x.Employee, DeclensionCase.Dative))
                .ToSeparatedString(", ");
        var whoAre = theyIsYou
            ? "являетесь ответственным по документу."
            : responsibles.Count > 1
                ? $"назначил[ending] ответственными {who}."
                : $"назначил[ending] {who} ответственным.";

        // A recent accept is reported as taken into work when the document is Waiting or a
        // take-in-work happened close by. Otherwise the text says work starts after the addressees
        // approve.
        if (AuthorAcceptRecently(source)) return source.Document.State == DocumentState.Waiting || AuthorTakeInWorkRecently(source)
            ? $"[author] принял[ending] документ в работу и {whoAre}"
            : $"[author] принял[ending] документ и {whoAre} Документ поступит в работу после согласования адресатами.";

        return $"[author] {whoAre}";
    }

    private bool AuthorAcceptRecently(NoteStickerSource<SetResponsibleDocumentCommand> source)
    {
        var historyItem = source.HistoryItem;
        return FindRecentlyHistoryItems<AcceptDocumentCommand>(source.Document, historyItem.Profile.Appointment, historyItem.Date);
    }

    private bool AuthorTakeInWorkRecently(NoteStickerSource<SetResponsibleDocumentCommand> source)
    {
        var historyItem = source.HistoryItem;
        return FindRecentlyHistoryItems<TakeInWorkDocumentCommand>(source.Document, historyItem.Profile.Appointment, historyItem.Date);
    }

    private bool FindRecentlyHistoryItems<TCommand>(Core.Model.Documents.Document document, Appointment author, DateTime dateTime)
    {
        return document.History
            .Where(x => x.Profile.Appointment == author)
            .Where(x => Math.Abs((x.Date - dateTime).TotalMinutes) < 3)
            .Any(x => x.Command is TCommand);
    }
}
