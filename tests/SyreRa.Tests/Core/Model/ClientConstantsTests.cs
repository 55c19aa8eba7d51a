/*
 * Tests how ClientConstants.Init picks API hosts from the build configuration and from the
 * environment variable named by ServerAddressVariable. Each test saves that variable first and
 * restores it in finally, because environment variables are process-wide. The production test also
 * runs Init again with Debug, so later tests see debug settings.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Shared;

namespace SyreRa.Tests.Core.Model;

public class ClientConstantsTests
{
    [Fact]
    public void DebugBuildTalksToTheServerNamedInSyreraServerElseToItsOwnHosts()
    {
        var debug = new MSBuildConfiguration { Configuration = BuildConfigurations.Debug, Platform = BuildPlatforms.UnitTests };
        var before = Environment.GetEnvironmentVariable(ClientConstants.ServerAddressVariable);
        try
        {
            // In a debug build the variable's address becomes the base URI with a trailing slash,
            // and the API URL adds "api/" to it.
            Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, "http://127.0.0.1:5123");
            ClientConstants.Init(debug);
            Assert.Equal("http://127.0.0.1:5123/api/", ClientConstants.SyreRaApiUrl);
            Assert.Equal("http://127.0.0.1:5123/", ClientConstants.SyreRaBaseUri.AbsoluteUri);

            // Clearing the variable makes Init fall back to the configuration's own host.
            Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
            ClientConstants.Init(debug);
            Assert.Equal("https://mobile-mobileapi.apptest.example/api/", ClientConstants.SyreRaApiUrl);
        }
        finally
        {
            Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, before);
        }
    }

    [Fact]
    public void ProductionIgnoresSyreraServer()
    {
        var before = Environment.GetEnvironmentVariable(ClientConstants.ServerAddressVariable);
        try
        {
            Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, "http://127.0.0.1:5123");
            // Production keeps its fixed host even while the variable is set, and it hides the
            // environment selector.
            ClientConstants.Init(new MSBuildConfiguration { Configuration = BuildConfigurations.Production });
            Assert.Equal("https://mobileapi.app.example/api/", ClientConstants.SyreRaApiUrl);
            Assert.False(ClientConstants.IsEnvironmentSelectorVisible);
        }
        finally
        {
            Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, before);
            ClientConstants.Init(new MSBuildConfiguration { Configuration = BuildConfigurations.Debug });
        }
    }
}
