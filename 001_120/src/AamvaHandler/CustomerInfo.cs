namespace AamvaHandler
{
    /// <summary>
    /// All fields are plain text as read from a barcode or sent as JSON. None is parsed or checked
    /// here.
    /// </summary>
    public class CustomerInfo
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string NameSuffix { get; set; }
        public string BirthDate { get; set; }
        public string SexCode { get; set; }
        public string Height { get; set; }
        public string Weight { get; set; }
        public string EyeColor { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string StateCode { get; set; }
        public string Zip5 { get; set; }
        public string Zip4 { get; set; }
    }
}
