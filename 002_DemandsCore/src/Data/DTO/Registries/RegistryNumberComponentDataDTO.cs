namespace Demands.Core.Data.DTO.Registries
{
    /// <summary>
    /// Представление компонента номера регистрационно-контрольной карточки реестра.
    /// </summary>
    public class RegistryNumberComponentDataDTO : DataDTO
    {
        /// <summary>
        /// Тип.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Значение.
        /// </summary>
        public string Value { get; set; }
    }
}
