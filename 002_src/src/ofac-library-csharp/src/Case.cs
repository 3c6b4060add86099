/*
 * Plain data types describing one person or entity to screen. A list of Case objects travels
 * inside OfacRequest, and Newtonsoft.Json writes their public fields under their own names when
 * OFACSendData posts the request.
 */
namespace OFACLibrary
{
    /// <summary>
    /// Case model class.
    /// </summary>
    public class Case
    {
        public string name;
        public string dob;
        public string citizenship;
        public string phoneNumber;
        public string type;
        /// <summary>
        /// Nested objects are written as nested JSON objects; with default serializer settings, an
        /// unset reference is written as null rather than left out.
        /// </summary>
        public CaseAddress address;
        public CasePassport passport;
        public CaseDriversLicense driversLicense;
        public string gender;
        public string ssn;
        public string taxId;
        public string digitalCurrencyAddress;
        /// <summary>
        /// Holds a single ID object, not a list, despite the plural field name.
        /// </summary>
        public ID ids;
    }

    public class CaseAddress
    {
        public string address1;
        public string address2;
        public string city;
        public string stateOrProvince;
        public string postalCode;
        public string country;
    }

    public class CaseAKAs
    {
        public int score;
        public int uid;
        public string category;
        public string lastName;
    }

    public class CaseDriversLicense
    {
        public string licenseNumber;
        public string licenseCountry;
    }

    public class CaseID
    {
        public string type;
        public string id;
    }

    public class CasePassport
    {
        public string passportNumber;
        public string passportCountry;
    }

    public class ID
    {
        public string source;
        public string sourceId;
        public string type;
        public string idNumber;
        public string country;
        public string issueDate;
        public string expirationDate;
        public string idDetailsString;
    }
}
