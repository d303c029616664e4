/*
 * Models a contractor's representative, with name parts, post, gender and contacts. It provides a
 * full-name string and value equality that compares the name parts and the contact list.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Contractors
{
    /// <summary>
    /// Представитель контрагента.
    /// </summary>
    public class ContractorRepresentative : Entity, IPerson, IEquatable<ContractorRepresentative>
    {
        /// <summary>
        /// Contacts starts empty so contacts can be added without a null check.
        /// </summary>
        public ContractorRepresentative()
        {
            Contacts = new List<ContractorContact>();
        }

        /// <summary>
        /// Имя человека.
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Фамилия человека.
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Отчество человека.
        /// </summary>
        public string MiddleName { get; set; }
        /// <summary>
        /// Должность в контрагенте.
        /// </summary>
        public string Post { get; set; }
        /// <summary>
        /// Пол человека.
        /// </summary>
        public Gender Gender { get; set; }
        /// <summary>
        /// Контактные данные человека.
        /// </summary>
        public List<ContractorContact> Contacts { get; set; }
        
        /// <summary>
        /// Joins last, first and middle name with single spaces in that order. string.Join treats
        /// null parts as empty, so a missing middle name leaves a trailing space, as in "Last First
        /// ".
        /// </summary>
        public string GetFullName()
        {
            return string.Join(" ", new[] { LastName, FirstName, MiddleName });
        }

        /// <summary>
        /// Post and Gender are not compared. Two representatives with equal names and contacts but
        /// different posts therefore count as equal.
        /// </summary>
        public bool Equals(ContractorRepresentative other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Name parts compare ordinally and case-sensitively, and null equals null.
            if (FirstName != other.FirstName)
                return false;

            if (LastName != other.LastName)
                return false;

            if (MiddleName != other.MiddleName)
                return false;

            if (!Contacts.ListEquals(other.Contacts))
                return false;

            return true;
        }
    }
}
