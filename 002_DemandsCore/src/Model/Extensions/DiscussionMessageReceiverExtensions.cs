using Demands.Core.Model.Discussion;
using System;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Методы-расширения получателя сообщения обсуждения
    /// </summary>
    public static class DiscussionMessageReceiverExtensions
    {
        /// <summary>
        /// Возвращает ID получателя сообщения
        /// </summary>
        /// <param name="self">Получатель сообщения</param>
        /// <returns>ID получателя сообщения</returns>
        public static Guid? GetReceiverId(this DiscussionMessageReceiver self)
        {
            // Only OrgUnit, Employee and Myself map to an id. All and any other type give null.
            switch (self.Type)
            {
                case DiscussionMessageReceiverType.OrgUnit:
                    return self.OrgUnit.Id;
                case DiscussionMessageReceiverType.Employee:
                case DiscussionMessageReceiverType.Myself:
                    // Employee is null-checked here but OrgUnit above is not, so an OrgUnit
                    // receiver with no OrgUnit throws.
                    return self.Employee?.Id;
            }

            return default;
        }
    }
}
