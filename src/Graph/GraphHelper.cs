using Azure.Core;
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Graph.Me.Calendars;
using Microsoft.Graph.Me.Calendars.Item.Events;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item.MailFolders;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Http.HttpClientLibrary;
using Microsoft.Kiota.Serialization.Form;
using Microsoft.Kiota.Serialization.Json;
using Microsoft.Kiota.Serialization.Text;
using Microsoft.Extensions.Configuration;
using MSATools.XMLData.Settings;
using NLog;
using Task = System.Threading.Tasks.Task;
using System.IO;

namespace MSATools.Graph
{
    /// <summary>
    /// Static class for various methods interfacing with Microsoft Graph calendar api
    /// </summary>
    class GraphHelper
    {
        // Settings object
        private static GraphSettings? _settings;
        private static readonly NLog.Logger _Logger = LogManager.GetCurrentClassLogger();

        // Microsoft Graph user client for user auth
        private static DeviceCodeCredential? _deviceCodeCredential;
        private static GraphServiceClient? _userClient;
        private static String _tokenFile;

        public static async Task InitializeGraphForUserAuth(
            GraphSettings settings,
            Func<DeviceCodeInfo, CancellationToken, Task> deviceCodePrompt)
        {
            _settings = settings;

            // Scopes are checked first because both the authentication request and the client
            // built below depend on them.
            if(_settings?.GraphUserScopes == null)
            {
                throw new System.NullReferenceException("Argument 'scopes' cannot be null");
            }

            // The authentication record file path comes from program options rather than settings;
            // without it the record cannot be saved or reloaded.
            if (Program.OutlookOptions.TokenCachePath == null)
            {
                throw new System.NullReferenceException("Token path cannot be null");
            }

            _tokenFile = Program.OutlookOptions.TokenCachePath;

            _settings = settings;

            DeviceCodeCredentialOptions options = new()
            {
                ClientId = _settings.ClientId,
                TenantId = _settings.TenantId,
                DeviceCodeCallback = deviceCodePrompt,
                TokenCachePersistenceOptions = new TokenCachePersistenceOptions { Name = "OutlookCalendarTokenCache.msalcache.bin3" }
            };


            // When a saved authentication record exists the credential reuses it and the cached
            // token, so the user is not asked for a device code again.
            if (File.Exists(_tokenFile))
            {
                // The stream is disposed at the end of this block, after deserializing has
                // finished.
                using var fileStream = new FileStream(_tokenFile, FileMode.Open, FileAccess.Read);
                options.AuthenticationRecord = await AuthenticationRecord.DeserializeAsync(fileStream);
                _deviceCodeCredential = new DeviceCodeCredential(options);
            }
            else
            {
                // Create the device code credential
                _deviceCodeCredential = new DeviceCodeCredential(options);


                // Make a dummy token request, this forces the user to authenticate.
                // We can then use the token credential directly in the Graph client.
                if (_settings.GraphUserScopes != null)
                {
                    // This forces the device code prompt now, so the record of the signed-in
                    // account can be written to disk and reused on the next run.
                    AuthenticationRecord authRecord = await _deviceCodeCredential.AuthenticateAsync(new TokenRequestContext(_settings.GraphUserScopes));

                    using var fileStream = new FileStream(_tokenFile, FileMode.Create, FileAccess.Write);
                    await authRecord.SerializeAsync(fileStream);
                }

            }
            

            // The client uses the credential built above, so calls made through it share the same
            // sign-in and token cache. An empty BaseUrl keeps the client's own Graph address.
            _userClient=new GraphServiceClient(_deviceCodeCredential, settings.GraphUserScopes,
                string.IsNullOrEmpty(settings.BaseUrl) ? null : settings.BaseUrl);
        }

        /// <summary>
        /// Requests an oauth token for the current credential
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetUserTokenAsync()
        {
            if (_deviceCodeCredential == null)
            {
                throw new System.NullReferenceException("Graph has not been initialized for user auth");
            }

            if (_settings?.GraphUserScopes == null)
            {
                throw new System.NullReferenceException("Argument 'scopes' cannot be null");
            }

            TokenRequestContext context = new TokenRequestContext(_settings.GraphUserScopes);
            // This may trigger a device code prompt if no cached token is valid for these scopes.
            AccessToken token = await _deviceCodeCredential.GetTokenAsync(context);
            return token.Token;
        }

        public static async Task<CalendarCollectionResponse?> BuildCalendarsList()
        {
            if (_userClient == null)
            {
                throw new System.NullReferenceException("Graph has not been initialized for user auth");
            }

            // Returns only the first page of calendars; further pages are not followed here.
            return await _userClient.Me.Calendars.GetAsync();
        }

        public static async Task<Event?> AddEventToCalendar(string calendarId, Event oEvent)
        {
            if (_userClient == null)
            {
                throw new System.NullReferenceException("Graph has not been initialized for user auth");
            }
            // The calendar id selects which calendar receives the event; the created event comes
            // back with its assigned id.
            return await _userClient.Me.Calendars[calendarId].Events.PostAsync(oEvent);
        }

        public static async Task<bool> DeleteCalendarEvents(SettingsBase oSettings)
        {
            if (_userClient == null)
            {
                throw new System.NullReferenceException("Graph has not been initialized for user auth");
            }

            
            List<Event> listEvents= new List<Event>();
            try
            {
                var events = await _userClient.Me.Calendars[oSettings.CalendarID].Events.GetAsync((requestConfiguration) =>
                {
                    // Return only the body results for the actual calendar event (MyEvent).
                    requestConfiguration.QueryParameters.Select = new string[] { "Start", "Subject", "Id" };
                    // Top sets the page size, not a total limit; the page iterator below fetches
                    // any further pages.
                    requestConfiguration.QueryParameters.Top = 50;
                    // Only events matching the settings filter are listed, so only those are
                    // deleted.
                    requestConfiguration.QueryParameters.Filter = oSettings.GetFilterString();
                    requestConfiguration.QueryParameters.Orderby = new string[] { "start/DateTime" };


                });
                if (events != null)
                {
                    // Create an iterator to asynchronously retrieve all event objects, 
                    // perform a callback on each object, and automatically fetch the next 'page' of results.
                    var pageIterator = PageIterator<Event, Microsoft.Graph.Models.EventCollectionResponse>.CreatePageIterator(_userClient, events,
                        // Callback method for every object. Returning false will stop 
                        // the iterator (and all subsequent paging operations).
                        (Event Event) =>
                        {
                            // All events are gathered before any is deleted so that deletions do
                            // not shift the pages still being read.
                            listEvents.Add(Event);
                            return true;
                        }
                        
                    );

                    // Execute the iteration. If there is another page of results,
                    // this is where the SDK will request the next page before invoking
                    // the callback method for each object in the page.
                    await pageIterator.IterateAsync();

                    // Using the list of results from above, we can now iteratively delete
                    // each event.
                    foreach (var evnt in listEvents)
                    {
                        // Deletion goes through Me.Events by id, which reaches the event
                        // regardless of which calendar it was listed from.
                        await _userClient.Me.Events[evnt.Id].DeleteAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in listing or deleting stops the loop; events already deleted stay
                // deleted and the method returns false.
                _Logger.Error(ex);

                Console.WriteLine("DeleteCalendarEvents: See error log.");
                return false;
            }
            return true;
        }

        public static void SignOut()
        {
            if (_settings == null)
            {
                throw new System.NullReferenceException("The variable '_settings' should not be null");
            }

            // Deleting the saved authentication record means the next initialization asks for a
            // new device code sign-in.
            if (System.IO.Path.Exists(Program.OutlookOptions.TokenCachePath))
            {
                System.IO.File.Delete(Program.OutlookOptions.TokenCachePath);
            }

            // Opens the browser logout page for this client id to end the online session as well.
            Program.OpenUrl($"https://login.microsoftonline.com/common/oauth2/logout?client_id={_settings.ClientId}");
        }
    }

    public class GraphSettings
    {
        public string? ClientId { get; set; }
        public string? ClientSecret { get; set; }
        public string? TenantId { get; set; }
        public string[]? GraphUserScopes { get; set; }
        /// <summary>
        /// Optional Graph service address, for example http://127.0.0.1:5080/v1.0; empty means
        /// the real service.
        /// </summary>
        public string? BaseUrl { get; set; }

        public static GraphSettings? LoadSettingsFromFile()
        {
            IConfiguration config = new ConfigurationBuilder()
                .AddJsonFile("appsettings.json", false)
                .Build();

            // GetRequiredSection throws when "Settings" is missing; the null check covers a
            // section that does not bind.
            return config.GetRequiredSection("Settings").Get<GraphSettings>() ??
                throw new Exception("Could not load app settings. See README for configuration instructions.");
        }

        public static GraphSettings? LoadSettings()
        {
            // Reads settings from an embedded resource instead of a file beside the executable.
            return Program.ReadEmbeddedJsonResource<GraphSettings>("appsettings.json", "settings");
        }
    }

}
