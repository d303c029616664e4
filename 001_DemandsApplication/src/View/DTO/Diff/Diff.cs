/*
 * Static factories for diff entries, one for each change state; Changed is the only one that also
 * records the original value. The overloads taking AttachmentViewDTO return the richer
 * AttachmentDiffViewDTO, and for arguments typed exactly as AttachmentViewDTO overload resolution
 * prefers these non-generic overloads to the generic ones. CanDownloadDiff stays false until it is
 * set.
 */
using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Application.View.DTO.Diff
{
    public class Diff
    {
        public static DiffViewDTO<T> Unchanged<T>(T value)
        {
            return new DiffViewDTO<T>(value, DiffState.Unchanged);
        }

        public static DiffViewDTO<T> Added<T>(T value)
        {
            return new DiffViewDTO<T>(value, DiffState.Added);
        }

        public static DiffViewDTO<T> Removed<T>(T value)
        {
            return new DiffViewDTO<T>(value, DiffState.Removed);
        }

        public static DiffViewDTO<T> Changed<T>(T value, T original)
        {
            // The object initializer sets Original after the constructor, which takes only value
            // and state; the other factories leave Original at default(T).
            return new DiffViewDTO<T>(value, DiffState.Changed)
            {
                Original = original
            };
        }

        public static AttachmentDiffViewDTO Unchanged(AttachmentViewDTO value)
        {
            return new AttachmentDiffViewDTO(value, DiffState.Unchanged);
        }

        public static AttachmentDiffViewDTO Added(AttachmentViewDTO value)
        {
            return new AttachmentDiffViewDTO(value, DiffState.Added);
        }

        public static AttachmentDiffViewDTO Removed(AttachmentViewDTO value)
        {
            return new AttachmentDiffViewDTO(value, DiffState.Removed);
        }

        public static AttachmentDiffViewDTO Changed(AttachmentViewDTO value, AttachmentViewDTO original)
        {
            return new AttachmentDiffViewDTO(value, DiffState.Changed)
            {
                Original = original
            };
        }
    }
}
