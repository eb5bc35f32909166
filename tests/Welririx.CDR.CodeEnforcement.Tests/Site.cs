using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	/// <summary>Starts the site once (the README's start script) on its own port with the site's seed data plus the tests' own rows (seed.txt).</summary>
	public class SiteFixture : IDisposable
	{
		/// <summary>The port: the setting TEST_PORT, default 8097.</summary>
		public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("TEST_PORT") ?? "8097");
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		public SiteFixture() { Run(""); }

		private void Run(string arg)
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "start.sh"))) root = Path.GetDirectoryName(root);
			ProcessStartInfo psi = new ProcessStartInfo("bash", "start.sh " + arg) { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true };
			psi.EnvironmentVariables["PORT"] = Port.ToString();
			// The seed file is taken from the test output folder, not from the folder holding
			// start.sh.
			psi.EnvironmentVariables["WELRIRIX_SEED"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.txt");
			using (Process p = Process.Start(psi))
			{
				// Drain stdout before waiting. Otherwise the script can block on a full pipe while
				// WaitForExit waits on it.
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				// Throwing here fails the fixture, and with it every test in the "Site"
				// collection.
				if (p.ExitCode != 0) throw new InvalidOperationException("start.sh failed");
			}
		}

		public void Dispose() { Run("stop"); }
	}

	/// <summary>
	/// One site serves every class in this collection, and xUnit runs their tests one at a time.
	/// Tests share its data, so each works on its own seeded keys.
	/// </summary>
	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<SiteFixture> {}

	/// <summary>Drives the site as a browser does: GET, post the form with the clicked control, follow redirects, keep the session cookie.</summary>
	public class Browser
	{
		private readonly HttpClient m_http;
		private readonly string m_base;
		public string Url { get; private set; }
		public string Html { get; private set; }

		public Browser(SiteFixture site)
		{
			m_base = site.BaseUrl;
			// Each Browser has its own cookie container, so a new Browser is a new session.
			m_http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
		}

		public Browser Open(string url) { return Load(m_http.GetAsync(new Uri(new Uri(m_base), url)).Result); }

		/// <summary>Starts an applet from the start page's link.</summary>
		public Browser Start(string moniker, string args = null)
		{
			Open("Default.aspx");
			string link = Regex.Matches(Html, "href=\"([A-Za-z]+\\.axd[^\"]*)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))
				.FirstOrDefault(h => h.Contains("moniker=" + moniker + (args == null ? "" : "&args=" + args)) && (args != null || !h.Contains("&args=")));
			Assert.True(link != null, "no start link for " + moniker + " " + args);
			return Open(link);
		}

		private Browser Load(HttpResponseMessage r)
		{
			// This is the address after any redirects. Relative form actions resolve against it.
			Url = r.RequestMessage.RequestUri.ToString();
			Html = r.Content.ReadAsStringAsync().Result;
			// Html is read first so a failed status reports the page text.
			Assert.True(r.IsSuccessStatusCode, Url + " " + (int)r.StatusCode + " " + Text);
			return this;
		}

		/// <summary>The form's fields as the browser would post them (checked boxes only).</summary>
		public List<KeyValuePair<string, string>> Fields()
		{
			List<KeyValuePair<string, string>> f = new List<KeyValuePair<string, string>>();
			foreach (Match m in Regex.Matches(Html, "<input([^>]*)>"))
			{
				string a = m.Groups[1].Value, name = Attr(a, "name"), type = Attr(a, "type") ?? "text";
				// && binds tighter than ||. Submit buttons are always skipped, and checkboxes and
				// radios are skipped only when unchecked.
				if (name == null || type == "submit" || (type == "checkbox" || type == "radio") && !a.Contains("checked")) continue;
				// A checked box with no value posts "on", as browsers do.
				f.Add(new KeyValuePair<string, string>(name, Attr(a, "value") ?? (type == "checkbox" ? "on" : "")));
			}
			foreach (Match m in Regex.Matches(Html, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
				f.Add(new KeyValuePair<string, string>(Attr(m.Groups[1].Value, "name"), WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'))));
			return f;
		}

		private static string Attr(string tag, string name)
		{
			// The first attribute with that name wins. A missing attribute gives null, while an
			// empty one gives "".
			Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		/// <summary>The posted name of the control whose ID is id (names end with "$id").</summary>
		public string Name(string id)
		{
			// The "$" is optional, so the first name that ends in id matches, even inside a longer
			// name.
			Match m = Regex.Match(Html, "name=\"([^\"]*?\\$?" + Regex.Escape(id) + ")\"");
			Assert.True(m.Success, "no control " + id + " on " + Url);
			return m.Groups[1].Value;
		}

		/// <summary>Sets fields by control ID, ticks grid rows, then clicks the control (a button, a picker "id$pick" or a grid zoom "grid$zoom$col=key").</summary>
		public Browser Click(string id, object values = null, string value = "x")
		{
			List<KeyValuePair<string, string>> f = Fields();
			if (values != null)
				foreach (var p in values.GetType().GetProperties())
				{
					object v = p.GetValue(values, null);
					string name = Name(p.Name.Replace("__", "$"));
					// Remove the page's value first so the new one replaces it instead of being
					// posted twice.
					f.RemoveAll(kv => kv.Key == name);
					// false posts nothing, the same as an unticked box.
					if (v is bool) { if ((bool)v) f.Add(new KeyValuePair<string, string>(name, "on")); }
					else if (v is Array) foreach (object o in (Array)v) f.Add(new KeyValuePair<string, string>(name, o.ToString()));
					else f.Add(new KeyValuePair<string, string>(name, Convert.ToString(v)));
				}
			// Zoom and pick names are found without Name's assert. If there is no match, an empty
			// name is posted.
			string clicked = id.Contains("$zoom$") || id.EndsWith("$pick") ? Regex.Match(Html, "name=\"([^\"]*" + Regex.Escape(id) + ")\"").Groups[1].Value : Name(id);
			Match zm = Regex.Match(Html, "name=\"" + Regex.Escape(clicked) + "\" value=\"([^\"]*)\"");
			// Zoom and pick controls post their own page value, which carries the key. Other
			// controls post value, e.g. a tab page name.
			f.Add(new KeyValuePair<string, string>(clicked, id.Contains("$zoom$") || id.EndsWith("$pick") ? WebUtility.HtmlDecode(zm.Groups[1].Value) : value));
			string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Load(m_http.PostAsync(new Uri(new Uri(Url), action), new FormUrlEncodedContent(f)).Result);
		}

		/// <summary>The page's text without tags.</summary>
		public string Text
		{
			// Input values are spliced in so assertions see field contents. Every tag becomes a
			// space, so words split across tags gain extra spaces.
			get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html ?? "", "<input[^>]*value=\"([^\"]*)\"[^>]*>", " $1 "), "<[^>]+>", " ")); }
		}

		/// <summary>The keys of a grid's rows, in order.</summary>
		public List<string> Rows(string gridId)
		{
			// Expects exactly one space between name and value, matching how the site renders
			// "$sel" boxes.
			return Regex.Matches(Html, "name=\"[^\"]*" + Regex.Escape(gridId) + "\\$sel\" value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
		}
	}
}
