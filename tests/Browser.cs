/*
 * Drives the site over HTTP the way a form-posting browser would. Each Send records the final
 * address and body, and the next Post builds its form from that saved HTML, so calls must follow
 * the pages in order. Fields collects what the form would submit, the set pairs then replace
 * fields or add uploads, and the clicked control is added the way a browser marks it. Attributes
 * parses the name="value" pairs for both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

/// <summary>
/// Uses the started site as a browser does: keeps the session cookie, reads the form of the page it
/// got last, and posts it back with the control that is clicked. Controls are named by the end of
/// their form name (a regular expression such as "GrdFeatures\S*btnup").
/// </summary>
public class Browser
{
    /// <summary>
    /// The cookie container carries the session cookie from one request to the next, and redirects
    /// are followed, which is HttpClientHandler's default.
    /// </summary>
    private readonly HttpClient _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };

    public string Html { get; private set; }
    public Uri Page { get; private set; }

    public string Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, url));

    /// <summary>
    /// n picks the n-th match in document order, such as row 1 of a grid; it throws when fewer
    /// controls match.
    /// </summary>
    public string Name(string id, int n = 0) => Names(id)[n];

    /// <summary>
    /// The id is a regular expression that must match the end of the name attribute, so "ImgBanner"
    /// does not match a name ending in "ImgBanner1".
    /// </summary>
    public List<string> Names(string id) =>
        Regex.Matches(Html, "name=\"([^\"]*" + id + ")\"").Select(m => m.Groups[1].Value).ToList();

    /// <summary>Posts the form; set gives fields new values, a string or a (file name, bytes) upload.</summary>
    public string Post(string clicked, params (string id, object value)[] set)
    {
        Dictionary<string, string> fields = Fields();
        var form = new MultipartFormDataContent();
        foreach (var (id, value) in set)
        {
            // A string replaces the posted value of the field whose full name Name finds, and Name
            // throws when the page has no such control.
            if (value is string text) fields[Name(id)] = text;
            else
            {
                // Any value that is not a string must be a (string, byte[]) pair, or the cast
                // throws.
                var (file, data) = ((string, byte[]))value;
                form.Add(new ByteArrayContent(data), Name(id), file);
            }
        }
        string tag = Regex.Match(Html, "<\\w+[^>]*name=\"" + Regex.Escape(clicked) + "\"[^>]*>").Value;
        // A select posts back by naming itself in __EVENTTARGET, an image button sends its click
        // point as name.x and name.y, and any other control sends its value as a submit button
        // does.
        if (tag.StartsWith("<select")) fields["__EVENTTARGET"] = clicked;
        else if (tag.Contains("type=\"image\"")) fields[clicked + ".x"] = fields[clicked + ".y"] = "1";
        else fields[clicked] = Attributes(tag)["value"];
        foreach (var field in fields) form.Add(new StringContent(field.Value), field.Key);
        // The action is HTML-encoded in the page and may be relative, so it is decoded and then
        // resolved against the page it came from.
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Page, action)) { Content = form });
    }

    private string Send(HttpRequestMessage request)
    {
        HttpResponseMessage response = _http.Send(request);
        // After redirects this is the last address reached, which the tests check to see where a
        // save ended up.
        Page = response.RequestMessage.RequestUri;
        Html = response.Content.ReadAsStringAsync().Result;
        // Html is set before the throw, so the error page is both kept and given as the
        // exception's message.
        if (!response.IsSuccessStatusCode) throw new HttpRequestException(Html);
        return Html;
    }

    /// <summary>What a browser posts of the form: enabled fields, checked boxes, selected options.</summary>
    private Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input\\b([^>]*)>"))
        {
            var a = Attributes(m.Groups[1].Value);
            string type = a.GetValueOrDefault("type", "text");
            // Submit, image and file inputs are left out so that only the clicked control is sent,
            // and an unchecked box sends nothing.
            if (!a.ContainsKey("disabled") && (type == "text" || type == "hidden" || type == "checkbox" && a.ContainsKey("checked")))
                fields[a["name"]] = a.GetValueOrDefault("value", type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            var a = Attributes(m.Groups[1].Value);
            var options = Regex.Matches(m.Groups[2].Value, "<option\\b([^>]*)>").Select(o => Attributes(o.Groups[1].Value)).ToList();
            if (!a.ContainsKey("disabled") && options.Count > 0)
                fields[a["name"]] = (options.FirstOrDefault(o => o.ContainsKey("selected")) ?? options[0])["value"];
        }
        // The one line break right after the opening tag is dropped, as HTML parsing drops it.
        foreach (Match m in Regex.Matches(Html, "<textarea\\b([^>]*)>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
        {
            var a = Attributes(m.Groups[1].Value);
            if (!a.ContainsKey("disabled")) fields[a["name"]] = WebUtility.HtmlDecode(m.Groups[2].Value);
        }
        return fields;
    }

    private static Dictionary<string, string> Attributes(string tag) =>
        Regex.Matches(tag, "([\\w$.:-]+)=\"([^\"]*)\"").GroupBy(m => m.Groups[1].Value)
            .ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));
}
