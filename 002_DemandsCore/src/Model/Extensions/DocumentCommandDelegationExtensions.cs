using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Расширения для делегирования полномочий на управления документом
    /// </summary>
    public static class DocumentCommandDelegationExtensions
    {
        /// <summary>
        /// Создать персональный профиль доверенного лица
        /// </summary>
        /// <param name="self">Делегирование управления документом</param>
        public static Profile CreateGranterProfile(this DocumentCommandDelegation self)
        {
            // The profile is built from the granter alone. The employee taking over the delegation
            // plays no part in it.
            return Profile.CreatePersonal(self.Granter.Employee, self.Granter);
        }
    }
}
