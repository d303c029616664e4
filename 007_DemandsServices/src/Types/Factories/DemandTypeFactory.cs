/*
 * Defines the demand document type: a fixed type id, name, short name and hint, the allowed
 * security classifications, and the base actions plus the approvement editing action. When the
 * type supplies a default inner chief approver, new drafts get that approver's approvement slot.
 * The non-generic class fixes the document class to Document.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;

namespace Demands.Services.Types.Factories
{
  public class DemandTypeFactory :
    DemandTypeFactory<Document>
  {
    public DemandTypeFactory(
      DocumentTypeActionListBuilder actionListBuilder,
      DocumentTypeTriggerListBuilder triggerListBuilder)
      : base(
        actionListBuilder,
        triggerListBuilder)
    { }
  }


  public abstract class DemandTypeFactory<TDocument> :
    DocumentTypeFactory<TDocument>
      where TDocument : Document, new()
  {
    /// <summary>
    /// The id is parsed from a constant on every read, so all callers see the same value.
    /// </summary>
    public static Guid DocumentTypeId => new("35104AB1-678A-46F9-B4F4-3143E993A63F");

    public override Guid TypeId => DocumentTypeId;

    public override string Name => "Служебная записка";

    public override string ShortName => DocumentTypeShortName.Demand;

    /// <summary>
    /// A new set is built on every access, so changing the returned set does not affect the type.
    /// </summary>
    public override HashSet<SecurityClassification> AllowedSecurityClassifications => new()
    {
      SecurityClassification.Public,
      SecurityClassification.ForOfficialPublication,
      SecurityClassification.LimitedDistribution,
    };

    public override DocumentTypeActionListBuilder Actions => base.Actions
      .Add<EditApprovementDocumentAction>();


    public override TDocument CreateDraft(DocumentType type, Profile profile, Guid? id = null)
    {
      var document = base.CreateDraft(type, profile, id);

      var defaultInnerChiefApprover = type.GetDefaultInnerChiefApprover(document);
      // Without a default approver, the draft is returned exactly as the base CreateDraft produced
      // it.
      if (defaultInnerChiefApprover != null)
        document.SetInnerChiefApprovementSlot(defaultInnerChiefApprover);

      return document;
    }

    public override string GetDocumentTypeHint(TDocument document)
    {
      return DocumentTypeHint.Demand;
    }

    protected DemandTypeFactory(
      DocumentTypeActionListBuilder actionListBuilder,
      DocumentTypeTriggerListBuilder triggerListBuilder)
      : base(
        actionListBuilder,
        triggerListBuilder)
    { }
  }

}
