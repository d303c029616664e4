using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Wraps model objects as access subjects; every overload except AsAccessHolder keys the
    /// subject by the object's own Id.
    /// </summary>
    public static class HolderExtensions
    {
        /// <summary>
        /// Получить субъекта из сотрудника
        /// </summary>
        /// <param name="self">Сотрудник</param>
        /// <returns>Субъект</returns>
        public static Holder AsHolder(this Employee self)
        {
            return new Holder(self.Id, self);
        }
        
        /// <summary>
        /// Получить субъекта из должности
        /// </summary>
        /// <param name="self">Должность</param>
        /// <returns>Субъект</returns>
        public static Holder AsHolder(this Appointment self)
        {
            return new Holder(self.Id, self);
        }
        
        /// <summary>
        /// Получить субъекта из профиля
        /// </summary>
        /// <param name="self">Профиль</param>
        /// <returns>Субъект</returns>
        public static Holder AsHolder(this Profile self)
        {
            return new Holder(self.Id, self);
        }

        /// <summary>
        /// Получить субъекта из организационный единицы
        /// </summary>
        /// <param name="self">Организационная единица</param>
        /// <returns>Субъект</returns>
        public static Holder AsHolder(this OrgUnit self)
        {
            return new Holder(self.Id, self);
        }

        public static Holder AsHolder(this OrgGroup self)
        {
            return new Holder(self.Id, self);
        }

        /// <summary>
        /// Получить субъекта из организационный единицы (с учетом непосредственного руководителя)
        /// </summary>
        /// <param name="self">Организационная единица</param>
        /// <returns>Субъект</returns>
        public static Holder AsAccessHolder(this OrgUnit self)
        {
            // The key comes from GetAccessHolderId, not Id, so this subject can differ from
            // AsHolder for the same unit; the summary ties this to the unit's direct manager.
            return new Holder(self.GetAccessHolderId(), self);
        }
        
        /// <summary>
        /// Получить субъекта из типа документа
        /// </summary>
        /// <param name="self">Тип документа</param>
        /// <returns>Субъект</returns>
        public static Holder AsHolder(this DocumentType self)
        {
            return new Holder(self.Id, self);
        }
    }
}
