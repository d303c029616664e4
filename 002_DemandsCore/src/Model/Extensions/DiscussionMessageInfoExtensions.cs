using Demands.Core.Model.Discussion;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Методы-расширения для совершения проверок на сообщении обсуждения
    /// </summary>
    public static class DiscussionMessageInfoExtensions
    {
        /// <summary>
        /// Является ли заданный ID получателем сообщения
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="scope">Список проверяемых ID (например "[employee.Id, appointment.OrgUnit.Id, appointment.OperationOrgUnit.Id]")</param>
        /// <returns>true - ID получатель сообщения, false - нет</returns>
        public static bool IsReceiver(this DiscussionMessageInfo self, params Guid[] scope)
        {
            // When the scope holds the sender's real employee, the answer depends only on a Myself
            // receiver pointing at the sender's Employee. All and org-unit receivers are not
            // checked for the author.
            if (scope.Contains(self.SenderProfile.RealEmployee.Id))
            {
                //Explicit condition for author, necessity of which is debatable
                return self.Receivers.Any(x => x.Type == DiscussionMessageReceiverType.Myself && x.Employee == self.SenderProfile.Employee);
            }

            if (!self.Receivers.Any(x => x.Type == DiscussionMessageReceiverType.All))
            {
                // GetReceiverId returns null for receiver types it does not map, and for an
                // Employee receiver with no Employee set, so .Value throws in those cases.
                return self.Receivers.Select(x => x.GetReceiverId().Value).Intersect(scope).Any();
            }

            // A single All receiver makes every scope a receiver, the empty scope included.
            return true;
        }

        /// <summary>
        /// Является ли заданный ID получателем сообщения
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="scope">Список проверяемых ID (например "[employee.Id, appointment.OrgUnit.Id, appointment.OperationOrgUnit.Id]")</param>
        /// <returns>true - заданный ID является получателем сообщения, false - нет</returns>
        public static bool IsReceiver(this DiscussionMessageInfo self, IEnumerable<Guid> scope)
        {
            // Copies the sequence to an array so the params overload can scan it more than once.
            return self.IsReceiver(scope.ToArray());
        }

        /// <summary>
        /// Проверка на то, что сообщение отмеченно для выбранного набора ID
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="scope">Список проверяемых ID</param>
        /// <returns>true - сообщение доступно в обсуждении заданного ID, false - нет</returns>
        public static bool IsAccessibleTo(this DiscussionMessageInfo self, IEnumerable<Guid> scope)
        {
            // Materialized once because the scope is used both by IsReceiver and by the sender
            // check.
            var array = scope.ToArray();
            // The sender, as Employee or RealEmployee, can always see the message even if not
            // among its receivers.
            return IsReceiver(self, array) || array.Any(id => self.SenderProfile.Employee.Id == id || self.SenderProfile.RealEmployee.Id == id);
        }

        /// <summary>
        /// Возвращает список ID, которые являются доступными для обсуждения
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <returns>Список ID, которые являются доступными для обсуждения</returns>
        public static HashSet<Guid>? GetHolders(this DiscussionMessageInfo self)
        {
            // Both sender ids go in. They may be the same id, and the set keeps only one.
            var result = new HashSet<Guid>
            {
                self.SenderProfile.RealEmployee.Id,
                self.SenderProfile.Employee.Id,
            };

            foreach (var receiver in self.Receivers)
            {
                if (receiver.Type == DiscussionMessageReceiverType.All)
                {
                    // null means the message goes to everyone, so no finite holder list exists.
                    // Callers must handle null separately from an empty set, which this method
                    // never returns.
                    return null;
                }
                result.Add(receiver.GetReceiverId().Value);
            }

            return result;
        }

        /// <summary>
        /// Является ли сотрудник получателем сообщения
        /// </summary>
        /// <param name="self">Сообщение обсуждения</param>
        /// <param name="employee">Сотрудник</param>
        /// <returns>true - сотрудник является получателем сообщения, false - нет</returns>
        /// <exception cref="ArgumentOutOfRangeException">Тип получателя определен неверно</exception>
        public static bool IsReceiver(this DiscussionMessageInfo self, Employee employee)
        {
            foreach (var receiver in self.Receivers)
            {
                switch (receiver.Type)
                {
                    case DiscussionMessageReceiverType.All:
                        return true;
                    case DiscussionMessageReceiverType.Employee:
                    case DiscussionMessageReceiverType.Myself:
                        if (receiver.Employee == employee)
                            return true;
                        break;
                    case DiscussionMessageReceiverType.OrgUnit:
                        // Matches an employee through either the OperationOrgUnit or the OrgUnit
                        // of any appointment, and compares by reference.
                        if (employee.Appointments.Any(x => x.OperationOrgUnit == receiver.OrgUnit || x.OrgUnit == receiver.OrgUnit))
                            return true;
                        break;
                    default:
                        // An unknown receiver type throws rather than being skipped, even if a
                        // later receiver would match.
                        throw new ArgumentOutOfRangeException(nameof(receiver.Type));
                }
            }

            return false;
        }
    }
}
