/*
 * After any document action, gathers the document's texts and stores the documents they link to as
 * its references. Texts come from implementation tasks, non-blank signature comments on
 * implementation and approvement slots, and the document's own text and title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.Triggers.Documents;

public class SetReferencesDocumentTrigger : DocumentTrigger<IDocumentCommand>
{
    private readonly IDocumentTextFormatter documentTextFormatter;

    public SetReferencesDocumentTrigger(IDocumentTextFormatter documentTextFormatter)
    {
        this.documentTextFormatter = documentTextFormatter;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<IDocumentAction>();
    }

    protected override async Task ExecuteAsync(IDocumentCommand args)
    {
        var sources = GetAllTextSources(args.Document);
        args.Document.SetReferences(await documentTextFormatter.GetLinkedDocuments(sources));
    }

    protected virtual List<string> GetAllTextSources(Document document)
    {
        var implementaionTasks = document.ImplementationTasks.Select(x => x.Text);
        var implementaionComments = document.Implementation.Select(x => x.Signature?.Comment).Where(x => !x.IsNullOrWhiteSpace());
        var approvementComments = document.Approvement.Select(x => x.Signature?.Comment).Where(x => !x.IsNullOrWhiteSpace());
        // Union drops duplicate strings, so the same comment on several slots is sent once. Task
        // texts, text and title are not filtered for blank or null values.
        var sources = implementaionTasks.Union(implementaionComments).Union(approvementComments).Union(new[] { document.Text, document.Title })
            .ToList();
        return sources;
    }
}
