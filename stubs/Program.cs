// Stand-in for the two remote services that this repo's libraries call, run on this machine only:
// the driver's licence validation service (AamvaHandler) and the OFAC API v3 (OFACLibrary).
// The state's records and the sanctions list are the small made-up data files beside it.
using System.Net;
using System.Text;
using AamvaHandler;
using Newtonsoft.Json;
using OFACLibrary;

StandIn.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
Console.WriteLine("Stand-in listening; Ctrl+C stops it.");
await Task.Delay(Timeout.Infinite);

public static class StandIn
{
    public static HttpListener Start(string prefix)
    {
        if (!new Uri(prefix).IsLoopback)
            throw new ArgumentException("The stand-in listens on loopback addresses only.");
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                _ = Task.Run(() => Handle(context));
            }
        });
        return listener;
    }

    static void Handle(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        string authorization = context.Request.Headers["Authorization"];
        (int status, object answer) reply;
        try
        {
            reply = context.Request.Url.AbsolutePath switch
            {
                "/v3" => Ofac(JsonConvert.DeserializeObject<OfacRequest>(body)),
                "/api/ServiceWebApp/ReceiveRawData" => Aamva(authorization, () => ReadBarcode(body)),
                "/api/ServiceWebApp/ReceiveDriversLicenseData" => Aamva(authorization, () => JsonConvert.DeserializeObject<DriversLicense>(body)),
                _ => Refuse(404, "Not found"),
            };
        }
        catch (Exception e)
        {
            reply = Refuse(e is JsonException ? 400 : 500, e.Message);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply.answer, Formatting.Indented));
        context.Response.StatusCode = reply.status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static (int, object) Refuse(int status, string message) =>
        (status, new ValidationResponse { SuccessfulRequest = false, ResponseMessage = message, Errors = new List<string> { message } });

    static T Load<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)));

    static bool Same(string given, string recorded) => string.Equals(given?.Trim(), recorded?.Trim(), StringComparison.OrdinalIgnoreCase);

    static string Initial(string name) => string.IsNullOrWhiteSpace(name) ? null : name.Trim().Substring(0, 1);

    static (int, object) Aamva(string authorization, Func<DriversLicense> read)
    {
        if (authorization == null || !authorization.StartsWith("Bearer ") || authorization.Substring(7).Trim() == "")
            return Refuse(401, "Unauthorized: no API key was given.");
        DriversLicense license = read();
        if (string.IsNullOrWhiteSpace(license?.LicenseNumber))
            return Refuse(400, "Bad request: the licence has no licence number.");
        return (200, new ValidationResponse { SuccessfulRequest = true, ResponseMessage = "Successful", AamvaCheckResult = Check(license), CustomerInfo = license.CustomerInfo });
    }

    // Compares each given field with the record of the same licence number and state; fields not given stay null.
    static AamvaCheckResult Check(DriversLicense license)
    {
        DriversLicense record = Load<List<DriversLicense>>("licenses.json")
            .FirstOrDefault(r => Same(license.LicenseNumber, r.LicenseNumber) && Same(license.State, r.State));
        CustomerInfo person = license.CustomerInfo ?? new CustomerInfo();
        CustomerInfo recorded = record?.CustomerInfo ?? new CustomerInfo();
        var results = new List<bool?> { record != null };
        bool? Compare(string given, string expected)
        {
            bool? result = string.IsNullOrWhiteSpace(given) ? null : Same(given, expected);
            results.Add(result);
            return result;
        }
        var check = new AamvaCheckResult
        {
            CustomerID = license.LicenseNumber,
            State = license.State,
            drivers_license_number_match_indicator = record != null,
            drivers_license_issue_date_match_indicator = Compare(license.IssueDate, record?.IssueDate),
            drivers_license_expiration_date_match_indicator = Compare(license.ExpirationDate, record?.ExpirationDate),
            document_category_match_indicator = Compare(license.DocumentCategory, record?.DocumentCategory),
            person_first_name_exact_match_indicator = Compare(person.FirstName, recorded.FirstName),
            person_middle_name_exact_match_indicator = Compare(person.MiddleName, recorded.MiddleName),
            person_middle_initial_match_indicator = Compare(Initial(person.MiddleName), Initial(recorded.MiddleName)),
            person_last_name_exact_match_indicator = Compare(person.LastName, recorded.LastName),
            person_name_suffix_match_indicator = Compare(person.NameSuffix, recorded.NameSuffix),
            person_birth_date_match_indicator = Compare(person.BirthDate, recorded.BirthDate),
            person_sex_code_match_indicator = Compare(person.SexCode, recorded.SexCode),
            person_height_match_indicator = Compare(person.Height, recorded.Height),
            person_weight_match_indicator = Compare(person.Weight, recorded.Weight),
            person_eye_color_match_indicator = Compare(person.EyeColor, recorded.EyeColor),
            address_line1_match_indicator = Compare(person.AddressLine1, recorded.AddressLine1),
            address_line2_match_indicator = Compare(person.AddressLine2, recorded.AddressLine2),
            address_city_match_indicator = Compare(person.City, recorded.City),
            address_state_code_match_indicator = Compare(person.StateCode, recorded.StateCode),
            address_zip5_match_indicator = Compare(person.Zip5, recorded.Zip5),
            address_zip4_match_indicator = Compare(person.Zip4, recorded.Zip4),
            transaction_locator_id = Guid.NewGuid().ToString(),
        };
        var given = results.Where(r => r.HasValue).ToList();
        check.RealScore = given.Count(r => r == true) / (double)given.Count;
        check.DeclaredReal = given.All(r => r == true);
        return check;
    }

    // Reads the data elements of an AAMVA PDF417 barcode's DL subfile: a three-letter ID and its value, one to a line.
    static DriversLicense ReadBarcode(string text)
    {
        var elements = new Dictionary<string, string>();
        foreach (string raw in text.Split('\n', '\r'))
        {
            string line = raw.Trim();
            int start = line.StartsWith("ANSI") ? line.LastIndexOf("DLD", StringComparison.Ordinal) : line.StartsWith("DLD") ? 0 : -1;
            if (start >= 0)
                line = line.Substring(start + 2);
            if (line.Length > 3)
                elements[line.Substring(0, 3)] = line.Substring(3).Trim();
        }
        string Get(string id) => elements.TryGetValue(id, out string value) ? value : null;
        string zip = new string((Get("DAK") ?? "").Where(char.IsDigit).ToArray());
        return new DriversLicense
        {
            LicenseNumber = Get("DAQ"),
            State = Get("DAJ"),
            IssueDate = Get("DBD"),
            ExpirationDate = Get("DBA"),
            CustomerInfo = new CustomerInfo
            {
                FirstName = Get("DAC"),
                MiddleName = Get("DAD"),
                LastName = Get("DCS"),
                NameSuffix = Get("DCU"),
                BirthDate = Get("DBB"),
                SexCode = Get("DBC"),
                Height = Get("DAU"),
                Weight = Get("DAW"),
                EyeColor = Get("DAY"),
                AddressLine1 = Get("DAG"),
                AddressLine2 = Get("DAH"),
                City = Get("DAI"),
                StateCode = Get("DAJ"),
                Zip5 = zip.Length >= 5 ? zip.Substring(0, 5) : null,
                Zip4 = zip.Length >= 9 ? zip.Substring(5, 4) : null,
            },
        };
    }

    // Scores each case's name against each listed name: the share of the case's words that the listed name holds.
    static (int, object) Ofac(OfacRequest request)
    {
        // Any apiKey that is not blank is accepted here, whereas the real OFAC API also checks
        // that the key is valid.
        if (string.IsNullOrWhiteSpace(request?.apiKey))
            return (401, new OfacResponse { error = true });
        var response = new OfacResponse { sourcesUsed = Load<OfacResponse>("sdn.json").sourcesUsed, matches = new Dictionary<string, List<Match>>() };
        foreach (Case query in request.cases ?? new List<Case>())
        {
            string[] words = Words(query.name);
            // The list is read anew for each case, so each case's scores stand on entries of their own.
            response.matches[query.name ?? ""] = Load<OfacResponse>("sdn.json").matches.Values.SelectMany(list => list)
                .Select(entry => { entry.score = words.Length == 0 ? 0 : 100 * words.Count(Words(entry.fullName).Contains) / words.Length; return entry; })
                .Where(entry => entry.score >= request.minScore)
                .ToList();
        }
        return (200, response);
    }

    static string[] Words(string name) => (name ?? "").ToUpperInvariant().Split(new[] { ' ', ',', '.', '-' }, StringSplitOptions.RemoveEmptyEntries);
}
