/*
 * Maps a document state to the icon chip shown for it in document lists. Ten states map to cached
 * instances, each built once with an icon, an attention type and the state's display name. Any
 * other state value gets a new circle chip that carries its display name.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO.DocumentLists;

public partial class IconStatusViewDTO : BaseStatusViewDTO
{
    /// <summary>
    /// Settable, unlike the base fields; the cached instances are shared, so setting it on one
    /// returned chip changes it for every caller.
    /// </summary>
    public string IconName { get; set; }

    //Документы
    private static readonly IconStatusViewDTO Implementing =
        new(StatusIcon.Tick, AttentionType.Success, DocumentState.Implementing.GetDisplayName());
    private static readonly IconStatusViewDTO Rejected =
        new(StatusIcon.Cross, AttentionType.Danger, DocumentState.Rejected.GetDisplayName());
    private static readonly IconStatusViewDTO Approving =
        new(StatusIcon.Watch, AttentionType.Normal, DocumentState.Approving.GetDisplayName());
    private static readonly IconStatusViewDTO Implemented =
        new(StatusIcon.TickInsideCircle, AttentionType.Success, DocumentState.Implemented.GetDisplayName());
    private static readonly IconStatusViewDTO Revoked =
        new(StatusIcon.Cross, AttentionType.Danger, DocumentState.Revoked.GetDisplayName());
    private static readonly IconStatusViewDTO Deleted =
        new(StatusIcon.Cross, AttentionType.Danger, DocumentState.Deleted.GetDisplayName());
    private static readonly IconStatusViewDTO RefusedToImplement =
        new(StatusIcon.Cross, AttentionType.Normal, DocumentState.RefusedToImplement.GetDisplayName());
    private static readonly IconStatusViewDTO Draft =
        new(StatusIcon.Pencil, AttentionType.Normal, DocumentState.Draft.GetDisplayName());
    private static readonly IconStatusViewDTO Editing =
        new(StatusIcon.Pencil, AttentionType.Normal, DocumentState.Editing.GetDisplayName());
    private static readonly IconStatusViewDTO Approved =
        new(StatusIcon.Tick, AttentionType.Success, DocumentState.Approved.GetDisplayName());

    #region Методы

    /// <summary>
    /// Example: Draft and Editing both return pencil chips with Normal attention, Rejected, Revoked
    /// and Deleted return cross chips with Danger, and RefusedToImplement returns a cross with
    /// Normal.
    /// </summary>
    public static IconStatusViewDTO DocumentStates(DocumentState state) =>
        state switch
        {
            DocumentState.Implementing => Implementing,
            DocumentState.Rejected => Rejected,
            DocumentState.Approving => Approving,
            DocumentState.Implemented => Implemented,
            DocumentState.Revoked => Revoked,
            DocumentState.Deleted => Deleted,
            DocumentState.RefusedToImplement => RefusedToImplement,
            DocumentState.Draft => Draft,
            DocumentState.Editing => Editing,
            DocumentState.Approved => Approved,

            _ => Default(state.GetDisplayName()),
        };

    /// <summary>
    /// Private fallback, built fresh on each call, so unlisted states never share an instance.
    /// </summary>
    private static IconStatusViewDTO Default(string text) => new(StatusIcon.Circle, AttentionType.Normal, text);

    #endregion
}
