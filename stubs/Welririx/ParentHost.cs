// Stand-in for the Welririx platform: a plain parent page for applets that live in, or are called from, another applet's page.
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The parent of an applet started from the start page: its page holds a container that starts a contained applet
	/// with the key (InitViewEx), or it calls the applet with the key as a child and shows what the applet hands back.
	/// The page can ask its contained applets to run a method by name, as a parent applet does.
	/// </summary>
	public class ParentHostApplet : VisualApplet
	{
		public string ChildMoniker { get; private set; }
		public object Key { get; private set; }
		public bool Contains { get; private set; }
		/// <summary>What the called applet handed back (null until it closes).</summary>
		public string Returned { get; private set; }

		public override object PrimaryKey { get { return Key; } }

		public Result InitView(string moniker, object key)
		{
			ChildMoniker = moniker;
			Key = key;
			Type t = AppletHost.FindType(moniker, "");
			Contains = t != null && typeof(ContainedVisualApplet).IsAssignableFrom(t);
			Result r = OpenWindow("~/ParentHost.axd", 800, 600);
			return Contains ? r : CallChildApplet(moniker, new EventDelegate(ChildClosed), key);
		}

		public Result ChildClosed(params object[] info)
		{
			Returned = string.Join(" | ", (info ?? new object[0]).Select(Converter.CastToString));
			return Result.Success;
		}

		/// <summary>Runs the method named in ebMethod on each contained applet.</summary>
		public Result CallContained()
		{
			string method = Converter.CastToString(GetControlValue("ebMethod")).Trim();
			Result r = Result.Success;
			foreach (VisualDelegate d in ChildDelegates)
				r += CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, d.AppletID, d.Moniker, null, null), method, null, true);
			return r;
		}
	}

	/// <summary>The page of the parent host applet (ParentHost.axd?aid=instance).</summary>
	public class ParentHostPage : Welririx.UI.Web.Controls.Page
	{
		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			ParentHostApplet a = AppletHost.Get(Request["aid"]) as ParentHostApplet;
			HtmlForm form = AddForm("Parent host");
			if (a == null) return;
			form.Controls.Add(new LiteralControl("<h2>Parent host</h2><p>Applet: <span id=\"moniker\">" + HttpUtility.HtmlEncode(a.ChildMoniker) + "</span>, key: <span id=\"key\">"
				+ HttpUtility.HtmlEncode(FormatKey(a.Key)) + "</span></p>"));
			if (a.Contains)
			{
				form.Controls.Add(new UserControlContainer { ID = "uccHost", AppletMoniker = a.ChildMoniker });
				form.Controls.Add(new LiteralControl("<p>Method of the contained applet: "));
				form.Controls.Add(new EditBox { ID = "ebMethod" });
				form.Controls.Add(new Welririx.UI.Web.Controls.Button { ID = "btnCall", Text = "Call", Method = "CallContained" });
				form.Controls.Add(new LiteralControl("</p>"));
			}
			else form.Controls.Add(new LiteralControl("<p>Returned: <span id=\"returned\">" + (a.Returned == null ? "" : HttpUtility.HtmlEncode(a.Returned.Length == 0 ? "(nothing)" : a.Returned)) + "</span></p>"));
		}

		private static string FormatKey(object key)
		{
			System.Collections.ICollection c = key as System.Collections.ICollection;
			return c != null && !(key is string) ? "[" + string.Join(";", c.Cast<object>()) + "]" : Converter.CastToString(key);
		}

		protected override string ViewPath { get { return "~/ParentHost.axd"; } }
	}
}
