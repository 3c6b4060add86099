/*
 * Holds one screening hit, with its multi-valued parts in lists. It reuses the CaseAddress and
 * CasePassport shapes from the request side, and OfacResponse groups these hits by string key.
 */
using System.Collections.Generic;

namespace OFACLibrary
{
    public class Match
    {
        public string source;
        public string firstName;
        public string lastName;
        public string fullName;
        public string dob;
        public List<CaseAddress> addresses;
        public List<string> citizenship;
        public int uid;
        public string sdnType;
        public string remarks;
        public List<string> programs;
        public List<string> addtionalSanctions;
        public List<CasePassport> passports;
        public int score;
        /// <summary>
        /// Each CaseID pairs a type string with an id string.
        /// </summary>
        public List<CaseID> ids;
    }
}
