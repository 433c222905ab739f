/*
 * Holds one employee's details as settable properties, all strings except the hire date;
 * EmpResponse carries a collection of them.
 */
using System;

namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// An employee as the server returns it.
    /// </summary>
    public class EmpItem
    {
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string EmpAlias { get; set; }
        public string Sex { get; set; }
        public string EmailAddress { get; set; }
        public string MobilePhone { get; set; }
        /// <summary>
        /// Nullable, so a record without a hire date stays null rather than taking
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? HiredDate { get; set; }
        public string Department { get; set; }
        public string Occupation { get; set; }
        public string JobGrade { get; set; }
        public string PhotoPath { get; set; }
    }
}
