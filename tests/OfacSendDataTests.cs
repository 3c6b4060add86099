using Newtonsoft.Json;
using OFACLibrary;
using Xunit;

// OFACSendData keeps its outcome in static fields: its tests stay in this one class, which xunit runs one test at a time.
public class OfacSendDataTests
{
    /// <summary>
    /// Each call sets the static address again, because the last one set is the one used.
    /// </summary>
    static Task<(bool responseSuccess, int responseCode, string ResponseFromServer)> Send(string address, string key, params string[] names)
    {
        OFACSendData.OfacApiUrl = address + "/v3";
        return OFACSendData.SendDataToOFAC(new OfacRequest { apiKey = key, minScore = 80, cases = names.Select(name => new Case { name = name }).ToList() });
    }

    [Fact]
    public async Task ListedNameMatchesAndUnlistedDoesNot()
    {
        // Run beside a refused search, each call keeps its own outcome.
        var outcomes = await Task.WhenAll(Send(Service.Address, "key", "marisol vega", "Jane Smith"), Send(Service.Address, "", "Jane Smith"));
        OfacResponse response = JsonConvert.DeserializeObject<OfacResponse>(outcomes[0].ResponseFromServer);
        Assert.True(outcomes[0].responseSuccess);
        Assert.Equal(401, outcomes[1].responseCode);
        // With minScore 80, both words of the case must appear in a listed name to count.
        Assert.Equal(90002, Assert.Single(response.matches["marisol vega"]).uid);
        Assert.Empty(response.matches["Jane Smith"]);
    }

    [Fact]
    public async Task RefusalAndUnreachableApiAreNotSuccessful()
    {
        await Send(Service.Address, "", "Jane Smith");
        Assert.False(OFACSendData.responseSuccess);
        Assert.Equal(401, OFACSendData.responseCode);

        await Send(Service.FreeAddress(), "key", "Jane Smith");
        Assert.False(OFACSendData.responseSuccess);
        // -1 is what the test expects when no HTTP response arrives at all.
        Assert.Equal(-1, OFACSendData.responseCode);
    }
}
