/*
 * Holds a licence's number, state, dates and category as strings, with the holder's CustomerInfo
 * nested inside it.
 */
namespace AamvaHandler
{
    public class DriversLicense
    {
        public string LicenseNumber { get; set; }
        public string State { get; set; }
        public string IssueDate { get; set; }
        public string ExpirationDate { get; set; }
        public string DocumentCategory { get; set; }
        public CustomerInfo CustomerInfo { get; set; }
    }
}
