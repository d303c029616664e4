namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Passport data together with the insurance account number. Either of them may be null.
    /// </summary>
    public class PassportAndInsurance
    {
        /// <summary>
        /// Паспортные данные
        /// </summary>
        public Passport? Passport { get; set; }

        /// <summary>
        /// Страховой номер индивидуального лицевого счета
        /// </summary>
        public string? InsuranceCertificate { get; set; }
    }
}
