using Demands.Core.Data.Extensions;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Методы-расширения для сообщения обсуждения
    /// </summary>
    public static class DiscussionMessageExtensions
    {
        /// <summary>
        /// Проверка на прочитанность сообщения кем-либо
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <returns>true - сообщение прочитано кем-либо, false - нет</returns>
        public static bool IsRead(this DiscussionMessage self)
        {
            // The sender's own readouts are ignored, so a message counts as read only once a
            // profile other than the sender's has a readout. An empty Readouts gives false.
            return self.Readouts.Any(x => x.ReaderProfile.Id != self.SenderProfile.Id);
        }

        /// <summary>
        /// Проверка на прочитанность сообщения конкретным сотрудником
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="employee">Сотрудник</param>
        /// <returns>true - сообщение прочитано сотрудником, false - нет</returns>
        public static bool IsReadBy(this DiscussionMessage self, Employee employee)
        {
            // The sender's real employee always counts as having read the message, even with no
            // readout. Comparison is by reference equality of Employee objects, not by Id.
            return self.Readouts.Any(x => x.ReaderProfile.RealEmployee == employee) || self.SenderProfile.RealEmployee == employee;
        }

        /// <summary>
        /// Проверка на прочитанность сообщения сотрудником, занимающего должность
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="receiver">Получатель сообщения</param>
        /// <returns>true - сообщение прочитано сотрудником, false - нет</returns>
        public static bool IsReadBy(this DiscussionMessage self, DiscussionMessageReceiver receiver)
        {
            // Unlike IsReadBy(Employee), this overload does not treat the sender as a reader, so a
            // message with only the sender's readout still counts as read here.
            switch (receiver.Type)
            {
                case DiscussionMessageReceiverType.All:
                    // For an All receiver any readout counts, including one by the sender.
                    return self.Readouts.Any();
                case DiscussionMessageReceiverType.Employee:
                case DiscussionMessageReceiverType.Myself:
                    // Matches on the profile's Employee, not RealEmployee, so a readout made on
                    // someone's behalf counts for the person represented.
                    return self.Readouts.Any(x => x.ReaderProfile.Employee.Id == receiver.Id);
                case DiscussionMessageReceiverType.OrgUnit:
                    // Only the appointment's OrgUnit is compared, not OperationOrgUnit.
                    return self.Readouts.Any(x => x.ReaderProfile.Appointment.OrgUnit.Id == receiver.Id);
                default:
                    return false;
            }
        }
    }
}
