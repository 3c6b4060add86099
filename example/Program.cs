// Example: calls AamvaHandler and OFACLibrary against a service address, e.g. the stand-in in stubs/.
using AamvaHandler;
using Newtonsoft.Json;
using OFACLibrary;

// Exactly four arguments are needed, and the third must name one of the three modes; otherwise the
// usage line is printed and exit code 1 is returned.
if (args.Length != 4 || !new[] { "raw", "license", "ofac" }.Contains(args[2]))
{
    Console.WriteLine("usage: Example ADDRESS KEY raw|license|ofac FILE   (for ofac the key is the request file's apiKey)");
    return 1;
}
// Trimming the slash keeps address + "/v3" from doubling it.
string address = args[0].TrimEnd('/');
string input = File.ReadAllText(args[3]);
var aamva = new AamvaRequest(args[1], address);
if (args[2] == "raw")
{
    Print(await aamva.RequestValidationWithRawData(input));
}
else if (args[2] == "license")
{
    Print(await aamva.RequestValidationWithDriversLicense(JsonConvert.DeserializeObject<DriversLicense>(input)));
}
else
{
    // OFACSendData works through static state: its URL is set before the call, and its outcome
    // fields are read after it.
    OFACSendData.OfacApiUrl = address + "/v3";
    await OFACSendData.SendDataToOFAC(JsonConvert.DeserializeObject<OfacRequest>(input));
    Console.WriteLine("responseSuccess: " + OFACSendData.responseSuccess);
    Console.WriteLine("responseCode: " + OFACSendData.responseCode);
    Console.WriteLine("ResponseFromServer: " + OFACSendData.ResponseFromServer);
}
return 0;

// Responses print as indented JSON.
static void Print(ValidationResponse response) => Console.WriteLine(JsonConvert.SerializeObject(response, Formatting.Indented));
