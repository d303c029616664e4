/*
 * Generic diff entry holding a value, its change state and, when set, the original value to
 * compare against.
 */
namespace Demands.Application.View.DTO.Diff
{
    public class DiffViewDTO<T> : ViewDTO
    {
        public T Original { get; set; }

        public T Value { get; set; }

        public DiffState State { get; set; }

        public DiffViewDTO(T value, DiffState state)
        {
            Value = value;
            State = state;
        }
    }
}
