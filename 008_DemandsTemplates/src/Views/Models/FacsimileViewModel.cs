/*
 * Pairs a facsimile with a horizontal placement; both are read-only and set once by the
 * constructor. Center is the enum's first member, so it is the default.
 */
namespace Demands.Templates.Views.Models
{
    using Demands.Core.Model.Organization;

    public sealed class FacsimileViewModel
    {
        public FacsimileViewModel(Facsimile facsimile,
            HorizontalPosition horizontalPosition)
        {
            this.Facsimile = facsimile;
            this.HorizontalPosition = horizontalPosition;
        }

        public Facsimile Facsimile
        {
            get;
        }

        public HorizontalPosition HorizontalPosition
        {
            get;
        }
    }

    public enum HorizontalPosition
    {
        Center,
        Left,
        Right
    }
}
