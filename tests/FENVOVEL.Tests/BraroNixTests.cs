/*
 * Unit tests for the library's certificate pinning, URL joining, async commands and HTTP helper.
 * Pinning tests make a throwaway self-signed ECDSA certificate and compute its pin as the Base64
 * SHA-256 of its SubjectPublicKeyInfo. They then validate that certificate against pin sets that
 * differ by domain, key, expiry and subdomain flag. The network tests give Network.GetAsync an
 * HttpClient whose handler returns a fixed status and body, so no real connection is made. Their
 * static constructor gives the library a configuration before any of them runs.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BraroNix.Configuration;
using BraroNix.Forms.Command;
using BraroNix.Network;
using BraroNix.Security;

namespace FENVOVEL.Tests;

public class PinHelperTests
{
    /// <summary>
    /// Made once for the class. Each CreateCertificate call makes a new key, so another certificate
    /// with the same subject still has a different pin.
    /// </summary>
    private static readonly X509Certificate2 Certificate = CreateCertificate("api.example.test");

    private static X509Certificate2 CreateCertificate(string subject)
    {
        using var key = ECDsa.Create();
        // Self-signed with the fresh key and valid from a day ago to a day ahead, so it is current
        // whenever the test runs.
        var request = new CertificateRequest($"CN={subject}", key, HashAlgorithmName.SHA256);
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
    }

    private static string Pin(X509Certificate2 certificate) => Convert.ToBase64String(SHA256.HashData(certificate.PublicKey.ExportSubjectPublicKeyInfo()));

    /// <summary>
    /// Always checks the shared Certificate, as the only chain element, against the pins for the
    /// given domain.
    /// </summary>
    private static bool Validate(string domain, PinConfiguration pins) =>
        PinHelper.ValidateCertificate(pins.Pins, domain, [Certificate]);

    [Fact]
    public void MatchingPinPassesAndWrongPinFails()
    {
        Assert.True(Validate("api.example.test", new PinConfiguration().AddPinningDomain("api.example.test", Pin(Certificate))));
        // Same subject but a new key gives a different pin, so validation must fail.
        Assert.False(Validate("api.example.test", new PinConfiguration().AddPinningDomain("api.example.test", Pin(CreateCertificate("api.example.test")))));
    }

    [Fact]
    public void ExpiredPinFails()
    {
        var pins = new PinConfiguration().AddPinningDomain("api.example.test", Pin(Certificate), expiration: DateTime.UtcNow.AddDays(-1));

        Assert.False(Validate("api.example.test", pins));
        // PinsAreExpired takes a full URL rather than a bare domain.
        Assert.True(PinHelper.PinsAreExpired(pins.Pins, "https://api.example.test/path"));
    }

    [Fact]
    public void SubdomainFollowsIncludeSubdomains()
    {
        // A pin of an unrelated key, so any check that applies it fails; a pass means no pin
        // applied to the domain.
        var wrongPin = Pin(CreateCertificate("other"));

        // The parent's pin holds for the subdomain only with IncludeSubdomains; without it the
        // subdomain is not pinned at all.
        Assert.False(Validate("api.example.test", new PinConfiguration().AddPinningDomain("example.test", wrongPin, includeSubdomains: true)));
        Assert.True(Validate("api.example.test", new PinConfiguration().AddPinningDomain("example.test", wrongPin, includeSubdomains: false)));
    }
}

public class UrlBuilderTests
{
    [Fact]
    public void CombineJoinsPartsWithSingleSlashesAndSkipsEmptyOnes()
    {
        // Leading and trailing slashes collapse to one, and the null and whitespace-only parts are
        // dropped.
        Assert.Equal("https://host.test/api/v2/countries", UrlBuilder.Combine("https://host.test/", "/api/v2/", null, " ", "countries"));
    }
}

public class AsyncCommandTests
{
    [Fact]
    public async Task RunsItsDelegateAndPassesItsParameter()
    {
        var ran = false;
        // The parameterless command is awaited through ExecuteAsync, so ran is set before the
        // asserts.
        await new AsyncCommand(() => { ran = true; return Task.CompletedTask; }).ExecuteAsync();

        string received = null;
        var command = new AsyncCommand<string>(value => { received = value; return Task.CompletedTask; });
        // Execute is not awaited; the assert below holds because this delegate sets received
        // before returning its completed task.
        command.Execute("NL");

        Assert.True(ran);
        Assert.Equal("NL", received);
    }
}

public class NetworkTests
{
    /// <summary>
    /// Answers every request with the given status and body and never contacts the network.
    /// </summary>
    private class FixedResponseHandler(HttpStatusCode statusCode, string body) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(statusCode) { Content = new StringContent(body) });
    }

    static NetworkTests()
    {
        // ??= sets a configuration only when none exists yet, keeping one that another test
        // already set.
        global::BraroNix.BraroNix.BraroNixConfiguration ??= new BraroNixConfiguration(new ObfuscatedConst([1], [65]));
    }

    /// <summary>
    /// Each call builds a new HttpClient around the fixed handler, so the URL is never contacted.
    /// </summary>
    private static Task<NetworkResponse<Dictionary<string, int>>> GetAsync(HttpStatusCode statusCode, string body) =>
        Network.GetAsync<Dictionary<string, int>>("http://127.0.0.1/api", customHttpClient: new HttpClient(new FixedResponseHandler(statusCode, body)));

    [Fact]
    public async Task SuccessIsParsed()
    {
        var response = await GetAsync(HttpStatusCode.OK, "{\"a\":1}");

        Assert.True(response.IsSuccess);
        Assert.Equal(1, response.Result["a"]);
    }

    [Fact]
    public async Task NotModifiedAndErrorStatusAreNoSuccess()
    {
        // A 304 counts as no success and has no parsed Result. A 500 also fails, but its body
        // stays readable as RawResult.
        var notModified = await GetAsync(HttpStatusCode.NotModified, "");
        var error = await GetAsync(HttpStatusCode.InternalServerError, "failure");

        Assert.False(notModified.IsSuccess);
        Assert.Equal(304, notModified.StatusCode);
        Assert.Null(notModified.Result);
        Assert.False(error.IsSuccess);
        Assert.Equal(500, error.StatusCode);
        Assert.Equal("failure", error.RawResult);
    }
}
