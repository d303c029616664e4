/*
 * Checks the note sticker service, which turns a document's newest history item into a short text
 * for the reading profile, and the activity text engine, whose templates name actors in a given
 * case with gendered endings. WithHistory builds an in-memory document whose history items are
 * filled through reflection, so any command can be fed to the sticker service without running the
 * workflow. Appointments and their employees come from the host by a one-digit number.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.LanguageUtils;
using Demands.Services.NoteStickers;

namespace Demands.Tests.Services;

/// <summary>
/// The note sticker of a document's history for a receiver, and the activity text templates it is
/// written with, through the composition root.
/// </summary>
[Collection("Service locator")]
public sealed class NoteStickerTests : IDisposable
{
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Only one-digit numbers form a valid id: 10 would make the last group 13 digits long, which
    /// Guid.Parse rejects.
    /// </summary>
    private Appointment Appointment(int number) =>
        _host.Get<IAppointmentService>().Get(Guid.Parse($"40000000-0000-0000-0000-00000000000{number}"));

    /// <summary>
    /// The full type name is needed because this method's own name hides the Profile type inside
    /// the class.
    /// </summary>
    private Profile Profile(int number) => Core.Model.Profiles.Profile.CreatePersonal(Appointment(number));

    /// <summary>
    /// A history item as the document service records it (its setters are the model's own).
    /// </summary>
    private static Document WithHistory(params (Profile Profile, IDocumentCommand Command)[] items)
    {
        var document = new Document();
        // Each item is dated one hour after the one before, so the last tuple passed is always the
        // newest item.
        var date = new DateTime(2026, 12, 1, 9, 0, 0);
        foreach (var (profile, command) in items)
        {
            var item = new DocumentHistoryItem();
            // The null-forgiving operator means a renamed property fails with a
            // NullReferenceException, not silently.
            typeof(DocumentHistoryItem).GetProperty(nameof(item.Profile))!.SetValue(item, profile);
            typeof(DocumentHistoryItem).GetProperty(nameof(item.Command))!.SetValue(item, command);
            typeof(DocumentHistoryItem).GetProperty(nameof(item.Date))!.SetValue(item, date = date.AddHours(1));
            // The command is linked back to its item, as well as the item to the command.
            command.HistoryItem = item;
            document.History.Add(item);
        }

        return document;
    }

    [Fact]
    public void The_newest_history_item_gives_the_sticker_text()
    {
        var document = WithHistory(
            (Profile(4), new RevokeDocumentCommand { Comment = "Раньше" }),
            (Profile(1), new RevokeDocumentCommand { Comment = "Не актуален" }));

        // Read by Petrova's profile: the later item, by Ivanov, wins over the earlier one.
        var sticker = _host.Get<INoteStickerService>().Get(document, Profile(2));

        // The text names the author with initials and a gendered verb. The comment goes to
        // Parameters, not into the text.
        Assert.Equal("Иванов И.И. отозвал документ.", sticker!.Text);
        Assert.Equal("Не актуален", sticker.Parameters);
        Assert.Same(Appointment(1).Employee, sticker.Author);
        Assert.Equal(document.History[1].Date, sticker.Date);
    }

    [Fact]
    public void The_text_agrees_with_the_author_and_addresses_the_reader()
    {
        var stickers = _host.Get<INoteStickerService>();

        Assert.Equal("Кузнецова Е.В. отозвала документ.", stickers.Get(WithHistory((Profile(4), new RevokeDocumentCommand())), Profile(1))!.Text);
        // When the reader is the author, the text addresses them as Вы.
        Assert.Equal("Вы отозвали документ.", stickers.Get(WithHistory((Profile(4), new RevokeDocumentCommand())), Profile(4))!.Text);
        // A plain DocumentCommand yields no sticker, and an empty history gives null too.
        Assert.Null(stickers.Get(WithHistory((Profile(4), new DocumentCommand())), Profile(1)));
        Assert.Null(stickers.Get(new Document(), Profile(1)));
    }

    [Fact]
    public void An_escalation_reads_to_the_new_signer_as_his_and_to_the_granter_as_her_own()
    {
        var delegation = new ApprovementDelegation { Granter = Appointment(4), Signer = Appointment(1), Date = new DateTime(2026, 12, 1) };
        var document = WithHistory((Profile(4), new EscalateSignDocumentCommand { Signer = Appointment(1), NewDelegation = delegation }));
        var stickers = _host.Get<INoteStickerService>();

        // The same item reads differently to the new signer and to the granter who escalated it.
        Assert.Equal("Кузнецова Е.В. эскалировала вам рассмотрение документа.", stickers.Get(document, Profile(1))!.Text);
        Assert.Equal("Вы эскалировали рассмотрение документа Иванову И.И.", stickers.Get(document, Profile(4))!.Text);
    }

    [Fact]
    public void Templates_name_actors_in_their_cases_with_gender_endings()
    {
        var engine = _host.Get<IActivityTextEngine>();
        var ivanov = Appointment(1).Employee;
        var smirnov = Appointment(6).Employee;

        // Format's second argument is the reader. [0] is the actor after it, [1:d] the next actor
        // in the dative, and [e0] the ending for actor 0's gender. When the reader is the named
        // actor, вам replaces the name.
        Assert.Equal("Петрова М.С. установила Смирнову Д.О. новый срок", engine.Format("[0] установил[e0] [1:d] новый срок", ivanov, Profile(2), Appointment(6)));
        Assert.Equal("Петрова М.С. установила вам новый срок", engine.Format("[0] установил[e0] [1:d] новый срок", smirnov, Profile(2), Appointment(6)));
        // [1-:d] lists every actor from index 1 on in the dative, joined by commas, and the reader
        // as actor 0 becomes Вы.
        Assert.Equal("Вы поручили контролировать документ Кузнецовой Е.В., Смирнову Д.О.", engine.Format("[0] поручил[e0] контролировать документ [1-:d]", ivanov, ivanov, Appointment(4).Employee, smirnov));
        // [author] becomes the first employee acting for the second, and [ending2] follows the
        // first employee's gender.
        Assert.Equal("Волкова А.Н. за Иванова И.И. вернулась к рассмотрению документа.",
            engine.ProcessHistoryTemplate("[author] вернул[ending2] к рассмотрению документа.", Appointment(7).Employee, ivanov, smirnov));
        Assert.Equal("Согласовала Петрова М.С., подписанная", engine.ProcessPrintTemplate("Согласовал[ending] [author], подписанн[ая/ый]", Appointment(2).Employee));
        // ReplaceEndings fills [ending] from the given gender alone.
        Assert.Equal("Уже ознакомлен Ивановым И.И.", engine.ReplaceEndings("Уже ознакомлен[ending] Ивановым И.И.", Gender.Male));
    }
}
