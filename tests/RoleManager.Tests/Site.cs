using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>
/// Serves the site through start.sh on a port of its own and drives its pages as a browser does:
/// a GET, then the form posted back with its fields and __EVENTTARGET.
/// </summary>
public sealed class Site : IDisposable
{
    const int Port = 8180;
    // Unique to this run and smaller than any earlier run's, so "0" + Run sorts before every other role.
    public static readonly string Run = (9999999999 - DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString();
    readonly HttpClient http = new() { BaseAddress = new Uri($"http://127.0.0.1:{Port}/") };
    readonly Process server;

    public Site()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "start.sh")))
            root = Path.GetDirectoryName(root)!;
        server = Process.Start(new ProcessStartInfo("bash", $"start.sh {Port}") { WorkingDirectory = root })!;
        for (var until = DateTime.Now.AddMinutes(2); ; Thread.Sleep(500))
        {
            try { Get("ManageRoles.aspx"); return; }
            catch (HttpRequestException) when (DateTime.Now < until) { }
        }
    }

    public void Dispose() => server.Kill(entireProcessTree: true);

    public string Get(string page) => http.GetStringAsync(page).Result;

    /// <summary>Posts the form of html back to page; a null value in changes leaves that field out.</summary>
    public string Post(string page, string html, string target, string argument = "", Dictionary<string, string?>? changes = null)
    {
        var form = new Dictionary<string, string?>();
        foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
        {
            var a = Regex.Matches(input.Value, "(\\w+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            string type = a.GetValueOrDefault("type", "text");
            if (type is "hidden" or "text" || type == "checkbox" && a.ContainsKey("checked"))
                form[a["name"]] = a.GetValueOrDefault("value", "on");
        }
        foreach (Match select in Regex.Matches(html, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
            form[select.Groups[1].Value] = WebUtility.HtmlDecode(Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value);
        foreach (var change in changes ?? new())
            form[change.Key] = change.Value;
        form["__EVENTTARGET"] = target;
        form["__EVENTARGUMENT"] = argument;
        var sent = form.Where(f => f.Value != null).Select(f => new KeyValuePair<string, string>(f.Key, f.Value!));
        var response = http.PostAsync(page, new FormUrlEncodedContent(sent)).Result;
        return response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
    }

    public string CreateRole(string name) =>
        Post("ManageRoles.aspx", Get("ManageRoles.aspx"), "", "", new() { ["RoleName"] = name, ["CreateRoleButton"] = "Create Role" });

    /// <summary>Picks value in the AutoPostBack list on page Users and Roles.</summary>
    public string Choose(string html, string list, string value) =>
        Post("UsersAndRoles.aspx", html, list, "", new() { [list] = value });

    /// <summary>Clicks the role's box on Users and Roles, ticking or unticking it.</summary>
    public string Tick(string html, string role)
    {
        string box = Regex.Match(html, $"name=\"([^\"]+)\"[^>]*/><label[^>]*>{role}</label>").Groups[1].Value;
        return Post("UsersAndRoles.aspx", html, box, "", new() { [box] = Ticked(html, role) ? null : "on" });
    }

    /// <summary>Clicks the link in the grid row of name, as a user who confirms the prompt.</summary>
    public string Click(string page, string html, string name)
    {
        var link = Regex.Match(Row(html, name), "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)");
        return Post(page, html, link.Groups[1].Value, link.Groups[2].Value);
    }

    public static string Row(string html, string name) =>
        Regex.Match(html, $"NameLabel[^>]*>{name}</span>.*?</tr>", RegexOptions.Singleline).Value;

    /// <summary>The names that the page's grid lists.</summary>
    public static string[] Listed(string html) =>
        Regex.Matches(html, "NameLabel[^>]*>([^<]*)<").Select(m => m.Groups[1].Value).ToArray();

    public static bool Ticked(string html, string role) =>
        Regex.IsMatch(html, $"checked=\"checked\"[^>]*/><label[^>]*>{role}</label>");
}
