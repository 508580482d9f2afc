/*
 * Holds the Gmail application name and OAuth client id and secret. They are loaded either from the
 * GmailSettings section of appsettings.json on disk or from an embedded JSON resource read through
 * Program.
 */
using System;
using System.Text.Json;

using Microsoft.Extensions.Configuration;

namespace MSATools.Gmail;

internal class GmailSettings
{
    public string? ApplicationName { get; set; }

    public string? ClientId { get; set; }

    public string? ClientSecret { get; set; }   

    public static GmailSettings LoadSettingsFromFile()
    {
        var configuration = new ConfigurationBuilder()
            .AddJsonFile("appsettings.json", optional: false)
            .Build();

        // GetRequiredSection throws when the section is missing. A section that binds to nothing
        // yields null, which is turned into the thrown exception.
        return configuration.GetRequiredSection("GmailSettings").Get<GmailSettings>()
            ?? throw new Exception("Could not load app settings. See README for configuration instructions.");
    }

    public static GmailSettings LoadSettings()
    {
        return Program.ReadEmbeddedJsonResource<GmailSettings>("appsettings.json", "gmailsettings");
    }
}
