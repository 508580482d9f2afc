using MimeKit;

namespace MSATools.Tests;

/// <summary>
/// The gmail verb with the saved token in place and the stand-in Gmail API delivering to the
/// outbox folder under the test's temp folder.
/// </summary>
public class GmailTests : TestBase
{
    public GmailTests()
    {
        // The token is placed in the file data store folder under the test folder, so the run
        // finds an existing Gmail sign-in.
        var store = Directory.CreateDirectory(Path.Combine(Dir, "data", "google-filedatastore", "MSAToolsSoftware.GMail.Application"));
        const string token = "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user";
        File.Copy(RepoFile("stubs/gmail/" + token), Path.Combine(store.FullName, token));
    }

    private List<MimeMessage> Outbox()
    {
        var outbox = Path.Combine(Dir, "tmp", "gmail-outbox");
        // An absent folder means nothing was sent and gives an empty list.
        return Directory.Exists(outbox) ? Directory.GetFiles(outbox).Select(f => MimeMessage.Load(f)).ToList() : [];
    }

    [Fact]
    public void SendJobDeliversOneMailForEachMode()
    {
        var attachment = Write("workbook.dat", "data");

        Assert.Equal(ErrorCode.NoError, Run("gmail", "--send", "Test,Simple,Normal", "--from", "Me <me@example.org>",
            "--subject", "Schedules", "--body", "Hello there", "--attachment", attachment));

        var mails = Outbox();
        Assert.Equal(3, mails.Count);
        Assert.All(mails, m => Assert.Equal(("me@example.org", "Schedules"), (m.From.Mailboxes.Single().Address, m.Subject)));

        // The three mails are told apart by shape: Test has no Cc, Simple has one Cc and no
        // attachment, and Normal has the attachment.
        var test = mails.Single(m => m.Cc.Count == 0);
        Assert.Equal("me@example.org", test.To.Mailboxes.Single().Address);
        Assert.Equal("Hello there", test.TextBody.Trim());

        var simple = mails.Single(m => m.Cc.Count == 1 && !m.Attachments.Any());
        Assert.Equal(("support@vendor.example", "me@example.org"), (simple.To.Mailboxes.Single().Address, simple.Cc.Mailboxes.Single().Address));
        Assert.Equal("Hello there", simple.TextBody.Trim());

        // The attachment part keeps the file name and is typed application/zip; its decoded
        // content is compared with the text written above.
        var normal = mails.Single(m => m.Attachments.Any());
        var part = (MimePart)normal.Attachments.Single();
        Assert.Equal(("workbook.dat", "application/zip"), (part.FileName, part.ContentType.MimeType));
        using var content = new MemoryStream();
        part.Content.DecodeTo(content);
        Assert.Equal("data", System.Text.Encoding.UTF8.GetString(content.ToArray()));
    }

    [Theory]
    [InlineData(ErrorCode.GMailInvalidAttachmentPath, "--send", "Normal", "--from", "me@example.org", "--attachment", "missing.zip")]
    [InlineData(ErrorCode.GMailInvalidSendMode, "--from", "me@example.org")]
    [InlineData(ErrorCode.Exception, "--send", "Test", "--from", "not an address")]
    public void GmailMistakesExitWithTheirCodes(ErrorCode expected, params string[] args)
    {
        // Arguments ending in .zip are passed through PathOf before the run; each failing case
        // must also leave the outbox empty.
        Assert.Equal(expected, Run(["gmail", .. args.Select(a => a.EndsWith(".zip") ? PathOf(a) : a)]));

        Assert.Empty(Outbox());
    }
}
