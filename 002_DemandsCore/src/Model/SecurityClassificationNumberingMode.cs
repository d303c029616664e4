namespace Demands.Core.Model
{
    public enum SecurityClassificationNumberingMode
    {
        /// <summary>
        /// None is the zero default.
        /// </summary>
        None,
        Automatic,
        Manual
    }
}
