namespace Demands.Core
{
    /// <summary>
    /// Падежи
    /// </summary>
    public enum DeclensionCase
    {
        /// <summary>
        /// Именительный падеж
        /// Кто? Что?
        /// </summary>
        Nominative,

        /// <summary>
        /// Родительный падеж
        /// Кого? Чего?
        /// </summary>
        Genitive,

        /// <summary>
        /// Дательный падеж
        /// Кому? Чему?
        /// </summary>
        Dative,

        /// <summary>
        /// Винительный падеж
        /// Кого? Что?
        /// </summary>
        Accusative, // Винительный падеж

        /// <summary>
        /// Творительный падеж
        /// Кем? Чем?
        /// </summary>
        Instrumental,

        /// <summary>
        /// Предложный падеж
        /// О ком (чем)? О том, чтобы
        /// О чем (чем)? О том, чтобы
        /// </summary>
        Prepositional,

        // Aliases: names other parts use for the members above (same values).
        Ablative = Instrumental // read by the acquaintance autocomplete: творительный падеж
    }
}
