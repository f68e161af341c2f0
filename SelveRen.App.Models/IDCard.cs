/*
 * Models a member ID card with subscriber names and number, group, plan, effective date, card
 * option settings, and the dependents and their birth dates.
 */
using System;
using System.Collections.Generic;

namespace SelveRen.App.Models
{
    public class IdCardDependent
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
    }
    public class IDCard
    {
        public string SubscriberLastName { get; set; }
        public string SubscriberFirstName { get; set; }
        /// <summary>
        /// Interpolation turns a null part into empty text, so a missing first name yields a
        /// leading space.
        /// </summary>
        public string SubscriberFullName => $"{SubscriberFirstName} {SubscriberLastName}";
        public string SubscriberNumber { get; set; }
        public string GroupName { get; set; }
        public string PlanName { get; set; }
        public DateTime EffectiveDate { get; set; }
        public bool ShowIdCardOption { get; set; }
        public string IdCardOption { get; set; }
        public IEnumerable<IdCardDependent> IdCardDependents { get; set; }
    }
}
