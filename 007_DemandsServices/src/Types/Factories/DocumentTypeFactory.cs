/*
 * Non-generic base for document type factories whose documents are plain Document; it passes both
 * list builders on to the generic base.
 */
using Demands.Core.Model.Documents;

namespace Demands.Services.Types.Factories
{
  public abstract class DocumentTypeFactory :
    DocumentTypeFactory<Document>
  {
    protected DocumentTypeFactory(
      DocumentTypeActionListBuilder actionListBuilder,
      DocumentTypeTriggerListBuilder triggerListBuilder)
      : base(
        actionListBuilder,
        triggerListBuilder)
    { }
  }
}
