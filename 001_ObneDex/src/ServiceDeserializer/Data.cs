/*
 * Holds a user record: identity, email and password, several sets of logon credentials with login
 * failure counters, audit fields and flags. Names use mixed casing, mostly camelCase, with ID and
 * Email capitalised. Members typed object can hold a value of any type, so their contents need a
 * type check before use.
 */
using System;

namespace ObneDex.ServiceDeserializer
{
    public class Data
    {
        public int ID { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public object logon { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string unionLogon { get; set; }
        public string unionPassword { get; set; }
        public int unionLoginFailures { get; set; }
        public string decsLogon { get; set; }
        public string decsPassword { get; set; }
        public int companyLoginFailures { get; set; }
        /// <summary>
        /// Nullable, so an unset time stays null rather than DateTime.MinValue; updated works the
        /// same way.
        /// </summary>
        public DateTime? created { get; set; }
        public int createdBy { get; set; }
        public DateTime? updated { get; set; }
        /// <summary>
        /// The int counters and audit ids and the bool flags fall back to 0 or false when left
        /// unset.
        /// </summary>
        public int updatedBy { get; set; }
        public object employeeID { get; set; }
        public object companyLogon { get; set; }
        public object companyPassword { get; set; }
        public int decsLoginFailures { get; set; }
        public object phone { get; set; }
        public object homeBase { get; set; }
        public object occupationalSeniorityDate { get; set; }
        public bool active { get; set; }
        public object minItemValueToReport { get; set; }
        public bool universalAccess { get; set; }
        public bool union { get; set; }

    }
}
