/*
 * Gives integration tests a running copy of the site and cookie-keeping HTTP clients to drive it.
 * The constructor finds the repository root, copies the source tree to a temporary folder, builds
 * its SQLite database and launches the site; Dispose stops it and deletes the copy. Tests get
 * clients from Visitor or SignIn, which all use the fixture's port, and read the database through
 * Query.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace MemberApp.Tests;

// Starts the site with start.sh on a copy of src/ whose database is schema.sql plus data.sql,
// on free ports of 127.0.0.1, and stops it with stop.sh at the end.
public sealed class SiteFixture : IDisposable
{
    public readonly string Root, Site, Db;
    readonly int port;

    public SiteFixture()
    {
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "start.sh"))) Root = Path.GetDirectoryName(Root)!;
        Site = Directory.CreateTempSubdirectory("member-site-").FullName;
        foreach (var file in Directory.GetFiles(Path.Combine(Root, "src"), "*", SearchOption.AllDirectories))
        {
            var relative = Path.GetRelativePath(Path.Combine(Root, "src"), file);
            // Build outputs and existing .db files are not copied, so the copy's database comes
            // only from the scripts below.
            if (relative.StartsWith("bin") || relative.StartsWith("obj") || relative.EndsWith(".db")) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Site, relative))!);
            File.Copy(file, Path.Combine(Site, relative));
        }
        Db = Path.Combine(Site, "App_Data", "money.db");
        // The .read paths are resolved against Root, the working directory, while the database
        // written is the one in the copy.
        Run("sqlite3", Db, ".read src/App_Data/schema.sql", ".read tests/data.sql");
        port = FreePort();
        // The second free port goes only to start.sh; the fixture keeps just the first for clients
        // and stop.sh.
        Run("bash", "start.sh", Site, port.ToString(), FreePort().ToString());
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port; the listener is stopped at once, so the port
        // is only known free at that moment.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    string Run(string command, params string[] args)
    {
        var start = new ProcessStartInfo(command, args) { WorkingDirectory = Root, RedirectStandardOutput = command == "sqlite3" };
        using var process = Process.Start(start)!;
        // Output is read to the end before waiting, so a full pipe cannot stall the child process.
        string output = start.RedirectStandardOutput ? process.StandardOutput.ReadToEnd() : "";
        process.WaitForExit();
        if (process.ExitCode != 0) throw new InvalidOperationException(command + " exited with " + process.ExitCode);
        return output.Trim();
    }

    // One value (or rows joined by newlines) from the site's database.
    public string Query(string sql) => Run("sqlite3", Db, sql);

    public Member Visitor() => new(port);

    public Member SignIn(string coNo, string userId, string password = "secret")
    {
        var member = Visitor();
        member.Post("Login.aspx", ("TxtCoNo", coNo), ("TxtUserId", userId), ("TxtPassword", password));
        return member;
    }

    public void Dispose()
    {
        Run("bash", "stop.sh", port.ToString());
        Directory.Delete(Site, true);
    }
}

// A browser with its own cookies; a postback sends back the page's inputs, __VIEWSTATE and __EVENTVALIDATION among them.
public sealed class Member
{
    readonly HttpClient client;
    public Uri? LastUri;

    public Member(int port)
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
    }

    public string Get(string url)
    {
        var response = client.GetAsync(url).Result;
        // After redirects are followed, this holds the final address, so tests can see where a
        // redirect landed.
        LastUri = response.RequestMessage!.RequestUri;
        return response.Content.ReadAsStringAsync().Result;
    }

    // Opens url, then posts its form back as a browser would, with the given fields changed.
    public string Post(string url, params (string Name, string Value)[] fields)
    {
        string page = Get(url);
        var form = new Dictionary<string, string>();
        // Only inputs whose name attribute comes before a value attribute in the tag are
        // collected.
        foreach (Match input in Regex.Matches(page, "<input [^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
            form[input.Groups[1].Value] = WebUtility.HtmlDecode(input.Groups[2].Value);
        foreach (var field in fields) form[field.Name] = field.Value;
        var response = client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
        LastUri = response.RequestMessage!.RequestUri;
        return response.Content.ReadAsStringAsync().Result;
    }
}
