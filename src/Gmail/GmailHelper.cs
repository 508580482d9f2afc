/*
 * Sends mail through the Gmail API as a user authorised with OAuth. Connect must run first: it
 * stores the settings, obtains or reloads a credential limited to the send scope, refreshes a
 * stale token and builds the service that each send method uses. Each send method builds a MIME
 * message with MimeKit, puts its base64 text in the Raw field and sends it as the signed-in user.
 * The three differ only in recipients and body. RevokeAccess revokes the token, deletes the cached
 * token file and clears the credential and service, so IsConnected is false until Connect runs
 * again. Every public method logs failures and returns false instead of throwing.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using NLog;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;

using MimeKit;

namespace MSATools.Gmail;

internal class GmailHelper
{
	private static readonly Logger _Logger = LogManager.GetCurrentClassLogger();
    
    /// <summary>
    /// Only the send scope is requested, so the granted token can send mail but not read it.
    /// </summary>
    static string[] _Scopes = { GmailService.Scope.GmailSend };
    private UserCredential? _userCredential;
    /// <summary>
    /// Static, so the settings from the latest Connect call are shared by every instance.
    /// </summary>
    private static GmailSettings? _settings;
    /// <summary>
    /// Null until Connect succeeds, and null again after a revoke; IsConnected tests only this
    /// field.
    /// </summary>
    private GmailService? _Service;

    #region Public Methods
    public bool Connect(GmailSettings settings)
    {
        _settings = settings;
        
        try
        {
            ClientSecrets secrets = new()
            {
                ClientId = _settings?.ClientId,
                ClientSecret = _settings?.ClientSecret
            };

            // The token cache lives in a folder named by this string. GetDataStoreFolder opens the
            // same name, so the revoke step finds the cached file.
            FileDataStore store = new("MSAToolsSoftware.GMail.Application");

            // Blocks on the result. When no token is cached for the "user" key, the library runs
            // the browser consent flow; otherwise it reloads the stored token. Any failure here
            // lands in the catch, and Connect returns false.
            _userCredential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                secrets,
                _Scopes,
                "user",
                CancellationToken.None,
                store).Result;

            // A stale access token is refreshed before the service is built. The returned flag is
            // ignored, and a failed refresh throws into the catch.
            if (_userCredential.Token != null && _userCredential.Token.IsStale)
            {
                _ = _userCredential.RefreshTokenAsync(CancellationToken.None).Result;
            }

            BaseClientService.Initializer initializer = new()
            {
                HttpClientInitializer = _userCredential,
                ApplicationName = _settings?.ApplicationName
            };

            _Service = new GmailService(initializer);
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            return false;
        }

        return true;
    }

    private static string GetDataStoreFolder()
    {
        FileDataStore store = new("MSAToolsSoftware.GMail.Application");
        // A backslash is appended so callers get a folder path ending in a Windows separator.
        return store.FolderPath + "\\";
    }

    public bool IsConnected()
    {
        return _Service != null;
    }

    /// <summary>
    /// Sends the file at Attachment to the fixed support mailbox, with the sender in Cc and
    /// Reply-To. A bad address, an unreadable file, no connection or an API error is logged and
    /// gives false.
    /// </summary>
    public bool SendEmail(string From, string Subject, string Attachment)
    {
        try
        {
            MimeMessage msg = new();
            msg.From.Add(MailboxAddress.Parse(From));
            msg.ReplyTo.Add(MailboxAddress.Parse(From));
            msg.To.Add(MailboxAddress.Parse("Support Team <support@vendor.example>"));
            msg.Cc.Add(MailboxAddress.Parse(From));
            msg.Subject = Subject;

            // Opens the file here; a missing path throws, and the method then returns false. The
            // stream is closed when the method leaves, whether the send succeeds or throws.
            using var attachmentStream = System.IO.File.OpenRead(Attachment);
            // The part is always labelled application/zip, whatever the file holds. Its bytes are
            // base64 encoded in the MIME text, and its name is the file name without folders.
            MimePart attachment = new("application", "zip")
            {
                Content = new MimeContent(attachmentStream, ContentEncoding.Default),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
	            FileName = System.IO.Path.GetFileName(Attachment)
            };

            Multipart multipart = new("mixed")
            {
                new TextPart("plain")
                {
                    Text = "Please find attached the latest monthly workbook data."
                },
                attachment
            };

            msg.Body = multipart;

            Message gmsg = new();
            using (MemoryStream stream = new())
            {
                msg.WriteTo(stream);
                // GetBuffer returns the stream's backing array, which can be longer than the data
                // written, so only the first Length bytes are encoded.
                var buf = stream.GetBuffer();
                var length = (int)stream.Length;
                gmsg.Raw = Convert.ToBase64String(buf, 0, length);
            }

            // This is checked only after the message is built. The exception is caught below, so a
            // send before Connect returns false with a logged error.
            if (_Service == null)
            {
                throw new NullReferenceException("Argument '_Service' cannot be null");
            }

            // "me" names the authenticated user, so the mail goes out from whoever signed in
            // during Connect.
            _ = _Service.Users.Messages.Send(gmsg, "me").Execute();
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends a plain-text message whose only recipient is From itself, with no support address and
    /// no Cc.
    /// </summary>
    public bool SendTestEmail(string From, string Subject, string Body)
    {
        try
        {
            MimeMessage msg = new();
            msg.From.Add(MailboxAddress.Parse(From));
            msg.ReplyTo.Add(MailboxAddress.Parse(From));
            msg.To.Add(MailboxAddress.Parse(From));
            msg.Subject = Subject;
            
            msg.Body = new TextPart("plain")
            {
                Text = Body
            };

            Message gmsg = new();
            using (MemoryStream stream = new())
            {
                msg.WriteTo(stream);
                var buf = stream.GetBuffer();
                var length = (int)stream.Length;
                gmsg.Raw = Convert.ToBase64String(buf, 0, length);
            }

            if (_Service == null)
            {
                throw new NullReferenceException("Argument '_Service' cannot be null");
            }

            _ = _Service.Users.Messages.Send(gmsg, "me").Execute();
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same recipients as SendEmail (support as To, sender as Cc and Reply-To) but sends a
    /// plain-text body and no attachment.
    /// </summary>
    public bool SendSimpleEmail(string From, string Subject, string Body)
    {
        try
        {
            MimeMessage msg = new();
            msg.From.Add(MailboxAddress.Parse(From));
            msg.ReplyTo.Add(MailboxAddress.Parse(From));
            msg.To.Add(MailboxAddress.Parse("Support Team <support@vendor.example>"));
            msg.Cc.Add(MailboxAddress.Parse(From));
            msg.Subject = Subject;

            msg.Body = new TextPart("plain")
            {
                Text = Body
            };

            Message gmsg = new();
            using (MemoryStream stream = new())
            {
                msg.WriteTo(stream);
                var buf = stream.GetBuffer();
                var length = (int)stream.Length;
                gmsg.Raw = Convert.ToBase64String(buf, 0, length);
            }

            if (_Service == null)
            {
                throw new NullReferenceException("Argument '_Service' cannot be null");
            }

            _ = _Service.Users.Messages.Send(gmsg, "me").Execute();
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            return false;
        }

        return true;
    }

    public bool RevokeAccess()
    {
        // Runs the async revoke on the thread pool and blocks on its result, so the continuation
        // does not need the caller's synchronization context.
        return Task.Run(async () => { return await RevokeAccessAsync(); }).Result;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Does nothing and returns true when no credential is held. Otherwise it revokes the token,
    /// deletes one cached file and clears the credential and service. If any step throws, it
    /// returns false and the credential and service stay set.
    /// </summary>
    private async Task<bool> RevokeAccessAsync()
    {
        try
        {
            if (_userCredential != null)
            {
                await _userCredential.RevokeTokenAsync(CancellationToken.None);

                string[] files = Directory.GetFiles(GetDataStoreFolder());
                foreach (string f in files)
                {
                    // The token file cached for the "user" key has that key in its name. The loop
                    // stops after the first match.
                    if (f.Contains("-user"))
                    {
                        System.IO.File.Delete(f);
                        break;
                    }
                }

                _userCredential = null;
                _Service = null;
            }
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            return false;
        }

        return true;
    }
    #endregion

}
