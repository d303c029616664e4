/*
 * Scratch targets, either the whole document or an attachment; Document is zero.
 */
namespace Demands.Core.Model
{
    public enum ScratchTarget
    {
        Document,
        Attachment
    }
}
