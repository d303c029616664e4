/*
 * Provides the shared behaviour for per-command note factories. There are two paths: document
 * history, where CanCreateNoteSticker(document, item, receiver) is followed by CreateNoteSticker,
 * and profile history, where CanCreateNoteSticker(profileHistoryItem) is followed by
 * CreateNoteStickerText with a null Document. Subclasses override the visibility checks and
 * template hooks. A hook may pre-format numbered actors through ProcessTemplate, and every
 * template then passes through ProcessHistoryTemplate. When the command carries a delegation, both
 * steps change the wording so the delegation parties appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers;

public abstract class NoteStickerFactory<TCommand> : INoteStickerFactory
    where TCommand : class, IDocumentCommand
{
    /// <summary>
    /// Each of these properties resolves its service through Service&lt;T&gt;.GetInstance on every
    /// access.
    /// </summary>
    protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

    protected IDeclensionService Declension => Service<IDeclensionService>.GetInstance();

    protected IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

    public virtual bool CanCreateNoteSticker(Document document, DocumentHistoryItem item, Profile receiver)
    {
        // Items whose command is not TCommand are rejected. Several factories for the same command
        // type can each accept an item.
        var command = item.Command as TCommand;
        if (command == null)
            return false;

        var source = new NoteStickerSource<TCommand>(document, item, receiver);
        return CanCreate(source);
    }

    protected virtual bool CanCreate(NoteStickerSource<TCommand> source) => true;

    protected virtual bool CanCreateProfileHistoryText(NoteStickerSource<TCommand> source) => true;

    public NoteSticker CreateNoteSticker(Document document, DocumentHistoryItem item, Profile receiver)
    {
        var source = new NoteStickerSource<TCommand>(document, item, receiver);
        // The hook's output, possibly already formatted by ProcessTemplate, is then passed to
        // ProcessHistoryTemplate.
        var template = GetTextTemplate(source);
        var text = ProcessHistoryTemplate(template, source, GetAuthorProfile(item));

        // Author comes from item.Profile even when GetAuthorProfile is overridden to return
        // someone else.
        return new NoteSticker
        {
            Date = item.Date,
            Text = text,
            Parameters = GetRemark(source),
            Author = item.Profile.Employee
        };
    }

    public string CreateNoteStickerText(ProfileHistoryItem profileHistoryItem)
    {
        var item = profileHistoryItem.DocumentHistoryItem;
        var receiver = profileHistoryItem.Receiver;
        // Document is null on this path, so a GetSimpleTextTemplate override must not read
        // source.Document.
        var source = new NoteStickerSource<TCommand>(null, item, receiver, profileHistoryItem);
        var template = GetSimpleTextTemplate(source, profileHistoryItem);
        return ProcessHistoryTemplate(template, source, GetAuthorProfile(item, profileHistoryItem));
    }

    private string ProcessHistoryTemplate(string template, NoteStickerSource<TCommand> source, Profile authorProfile)
    {
        if (source.Command?.CommandDelegation != null)
        {
            var commandDelegation = source.Command.CommandDelegation;
            var receiver = source.Receiver.RealEmployee;
            // Delegation wording is used only when the receiver's real employee is, by reference,
            // the granter or the delegation receiver.
            if (ReferenceEquals(commandDelegation.Granter.Employee, receiver) || ReferenceEquals(commandDelegation.ReceiverProfile.Employee, receiver))
            {
                return TextEngine.ProcessHistoryTemplate(template, commandDelegation.ReceiverProfile.Employee, authorProfile.Employee, source.Receiver.RealEmployee);
            }
        }
        return TextEngine.ProcessHistoryTemplate(template, authorProfile, source.Receiver.RealEmployee);
    }

    /// <summary>
    /// The base ignores the profile item and always returns the history item's profile.
    /// </summary>
    protected virtual Profile GetAuthorProfile(DocumentHistoryItem item, ProfileHistoryItem prifileHistoryItem=null) => item.Profile;

    protected virtual string GetRemark(NoteStickerSource<TCommand> source) => string.Empty;

    protected virtual string GetTextTemplate(NoteStickerSource<TCommand> source) => string.Empty;

    /// <summary>
    /// By default the profile-history text reuses the full template.
    /// </summary>
    protected virtual string GetSimpleTextTemplate(NoteStickerSource<TCommand> source, ProfileHistoryItem profileHistoryItem) => GetTextTemplate(source);

    /// <summary>
    /// Discussion notes are off unless a subclass enables them.
    /// </summary>
    public virtual bool CanCreateDiscussionNoteSticker(ProfileHistoryItem historyItem) => false;

    public virtual bool CanCreateNoteSticker(ProfileHistoryItem profileHistoryItem)
    {
        var item = profileHistoryItem.DocumentHistoryItem;
        var receiver = profileHistoryItem.Receiver;
        var command = item.Command as TCommand;
        if (command == null)
            return false;

        var source = new NoteStickerSource<TCommand>(null, item, receiver, profileHistoryItem);
        return CanCreateProfileHistoryText(source);
    }

    protected string ProcessTemplate(string template, NoteStickerSource<TCommand> source, params Entity[] actors)
    {
        if (source.Command?.CommandDelegation != null)
        {
            return ProcessCommandDelegationTemplate(template, source, actors);
        }
        // The history item's profile becomes actor [0], so a subclass's own actors start at [1].
        var actorsCollection = new List<Entity> { source.HistoryItem.Profile };
        actorsCollection.AddRange(actors);
        return TextEngine.Format(template, source.Receiver.RealEmployee, actorsCollection.ToArray());
    }

    private string ProcessCommandDelegationTemplate(string template, NoteStickerSource<TCommand> source,
        params Entity[] actors)
    {
        var commandDelegation = source.Command.CommandDelegation;
        var receiver = source.Receiver.RealEmployee;
        // The registrar is the delegation receiver. It is compared by reference with the viewer to
        // choose the first-person phrase.
        var registrar = commandDelegation.ReceiverProfile.RealEmployee;
        var registryText = ReferenceEquals(registrar, receiver)
            ? "вы зарегистрировали"
            : TextEngine.Format("зарегистрировал[e0] [0]", null, registrar);
        // On the delegation path, actor [0] is the granter's employee rather than the history
        // item's profile.
        var actorsCollection = new List<Entity> { commandDelegation.Granter.Employee };
        actorsCollection.AddRange(actors);
        // The trailing period is trimmed so the registration clause can follow. For example, "[0]
        // добавил[e0] вложение." seen by the registrar ends with "вложение, вы зарегистрировали.".
        var preparedTemplate = template.TrimEnd('.');
        return TextEngine.Format(preparedTemplate, source.Receiver.RealEmployee, actorsCollection.ToArray()) + ", " + registryText + ".";
    }
}
