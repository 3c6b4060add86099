using AamvaHandler;
using Xunit;

public class AamvaRequestTests
{
    [Fact]
    public async Task RawDataIsCheckedAgainstTheRecord()
    {
        // The reader cuts the ANSI line at its last DLD, so DAQ gives licence T64235789, and DAK's
        // digits 232204418 split into zip5 23220 and zip4 4418.
        string barcode = "@\n\x1e\nANSI 636000100002DL00410278ZV03190008DLDAQT64235789\nDCSHOLLOWELL\nDACMargaret\nDADE\nDBB07041985\nDAJVA\nDAK232204418  \n";
        AamvaCheckResult result = (await new AamvaRequest("key", Service.Address).RequestValidationWithRawData(barcode)).AamvaCheckResult;
        Assert.False(result.person_last_name_exact_match_indicator);
        // Assert.True on a bool? also fails on null, which is what a field that was not sent
        // gives; the middle name E is compared by its initial.
        Assert.All(new[] { result.drivers_license_number_match_indicator, result.person_first_name_exact_match_indicator, result.person_middle_initial_match_indicator,
            result.person_birth_date_match_indicator, result.address_zip5_match_indicator, result.address_zip4_match_indicator }, indicator => Assert.True(indicator));
    }

    [Fact]
    public async Task DriversLicenseIsCheckedAgainstTheRecord()
    {
        var license = new DriversLicense { LicenseNumber = "04417260", State = "TX", ExpirationDate = "11012031",
            CustomerInfo = new CustomerInfo { FirstName = "Robert", LastName = "QUINLAN", BirthDate = "01011970" } };
        AamvaCheckResult result = (await new AamvaRequest("key", Service.Address).RequestValidationWithDriversLicense(license)).AamvaCheckResult;
        Assert.False(result.person_birth_date_match_indicator);
        Assert.All(new[] { result.drivers_license_number_match_indicator, result.drivers_license_expiration_date_match_indicator,
            result.person_first_name_exact_match_indicator, result.person_last_name_exact_match_indicator }, indicator => Assert.True(indicator));
    }

    [Fact]
    public async Task RefusalAndUnreachableServiceAreNotSuccessful()
    {
        ValidationResponse refused = await new AamvaRequest("", Service.Address).RequestValidationWithRawData("DAQT64235789");
        Assert.False(refused.SuccessfulRequest);
        Assert.Contains("no API key", Assert.Single(refused.Errors));

        var unreachable = new AamvaRequest("key", Service.FreeAddress());
        Assert.StartsWith("Not Successful - ", (await unreachable.RequestValidationWithRawData("DAQT64235789")).ResponseMessage);
        ValidationResponse response = await unreachable.RequestValidationWithDriversLicense(new DriversLicense { LicenseNumber = "04417260" });
        Assert.False(response.SuccessfulRequest);
        Assert.Equal("Not Successful - " + Assert.Single(response.Errors), response.ResponseMessage);

        // This server sends 503 with an empty body, so the expected message ends in that status's
        // reason phrase.
        var unavailable = new AamvaRequest("key", Service.Unavailable());
        Assert.Equal("Not Successful - Service Unavailable", (await unavailable.RequestValidationWithRawData("DAQT64235789")).ResponseMessage);
        Assert.False((await unavailable.RequestValidationWithDriversLicense(new DriversLicense { LicenseNumber = "04417260" })).SuccessfulRequest);
    }
}
