// Stand-in for the Welririx platform: signing in as one of the seed data's users.
using System.Web;
using Welririx.Core;
using Welririx.Core.AccessControl;

namespace Welririx.UI.Web
{
	/// <summary>SignIn.axd?user=EMPID: the session acts as that user of the seed data (the demo user when it is not one of them).</summary>
	public class SignInHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		public bool IsReusable { get { return true; } }

		public void ProcessRequest(HttpContext context)
		{
			AccessUser demo = Store.DemoUser();
			string id = context.Request["user"];
			string[] rights;
			context.Session["Welririx.User"] = id != null && Store.Users.TryGetValue(id, out rights) ? new AccessUser(id, rights) : demo;
			context.Response.Redirect("Default.aspx", false);
		}
	}
}
