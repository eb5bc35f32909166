// Stand-in for the Welririx platform: the server application, the message strings and the current user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.Core
{
	public enum AccessType { NoRights = 0, FullRights = 1 }

	public class UserInfo
	{
		public UserInfo(AccessUser user) { User = user; }
		public AccessUser User { get; private set; }
		public object UsersDefaultProvider { get { return null; } }
	}

	/// <summary>The project's message strings (web/CDR/CodeEnforcement/CodeEnforcement.strings: key=text).</summary>
	public static class Strings
	{
		private static Dictionary<string, string> s_strings;
		public static string FilePath { get; set; }

		private static Dictionary<string, string> All
		{
			get
			{
				if (s_strings != null) return s_strings;
				Dictionary<string, string> d = new Dictionary<string, string>();
				string path = FilePath ?? (HttpContext.Current != null ? HttpContext.Current.Server.MapPath("~/CDR/CodeEnforcement/CodeEnforcement.strings") : null);
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int i = line.IndexOf('=');
						if (i > 0 && !line.StartsWith("#")) d[line.Substring(0, i).Trim()] = line.Substring(i + 1);
					}
				return s_strings = d;
			}
		}

		public static bool Has(string key) { return key != null && All.ContainsKey(key); }

		public static string Load(string key, object[] args)
		{
			string s;
			if (key == null || !All.TryGetValue(key, out s)) return key ?? "";
			return args == null || args.Length == 0 ? s : string.Format(s, args);
		}
	}

	public class StringLoader
	{
		public Result LoadLocalString(ref string s, object source, string key)
		{
			s = Strings.Load(key, null);
			return Strings.Has(key) ? Result.Success : new Result(ResCodes.LocalStringLoadError);
		}
	}

	public static class ServerApplication
	{
		public static StringLoader Strings { get; } = new StringLoader();

		public static DateTime GetDateToday() { return DateTime.Today; }
		public static DateTime GetDateNow() { return DateTime.Now; }

		/// <summary>Creates a component by moniker (its class name in the stand-in).</summary>
		public static object NewComponent(string moniker, object owner, object user)
		{
			Type t = moniker == "Welririx.Core.EventHandler" ? typeof(FormulaHandler) : Welririx.UI.Web.AppletHost.FindType(moniker, "");
			return t == null ? null : NewComponent(t, user);
		}

		public static T NewComponent<T>(object user) { return (T)NewComponent(typeof(T), user); }
		public static Welririx.Core.Data.SchemaLoader GetSchemaLoader(object provider) { return new Welririx.Core.Data.SchemaLoader(); }

		/// <summary>Page extensions are agency plug-ins: the stand-in has none.</summary>
		public static Result GetPageExtensionCollection(ArrayList classNames, out Welririx.UI.Web.AgencyPageExtensionColl extensions)
		{
			extensions = null;
			return Result.NoDataFound;
		}

		public static object NewComponent(Type t, object user)
		{
			if (t.IsInterface)
				t = typeof(ServerApplication).Assembly.GetTypes().FirstOrDefault(c => c.IsClass && !c.IsAbstract && t.IsAssignableFrom(c) && c.Name == t.Name.Substring(1))
					?? typeof(ServerApplication).Assembly.GetTypes().First(c => c.IsClass && !c.IsAbstract && t.IsAssignableFrom(c));
			object o = Activator.CreateInstance(t);
			ComponentBase cb = o as ComponentBase;
			if (cb != null) cb.UserInfo = user is UserInfo ? (UserInfo)user : new UserInfo(user as AccessUser ?? AccessUser.Current);
			if (cb != null) FillReferences(cb, 3);
			return o;
		}

		/// <summary>A component's references to other components are never null: an empty component stands in until a key is set.</summary>
		internal static void FillReferences(ComponentBase c, int depth)
		{
			if (depth <= 0) return;
			foreach (System.Reflection.PropertyInfo p in Store.Fields(c.GetType()))
			{
				if (p.GetValue(c, null) != null) continue;
				Type t = p.PropertyType;
				if (t.IsInterface) t = typeof(ServerApplication).Assembly.GetTypes().FirstOrDefault(x => x.IsClass && !x.IsAbstract && p.PropertyType.IsAssignableFrom(x) && x.Name == p.PropertyType.Name.Substring(1));
				if (t == null || t.IsAbstract || !typeof(ComponentBase).IsAssignableFrom(t)) continue;
				ComponentBase r = (ComponentBase)Activator.CreateInstance(t);
				FillReferences(r, depth - 1);
				p.SetValue(c, r, null);
			}
		}

		/// <summary>Runs a formula (event handler) of the store with the arguments; its answer comes back in result.</summary>
		public static Result InvokeSpecificEvent(int handlerKey, UserInfo user, out object result, params object[] args)
		{
			result = null;
			FormulaHandler h = Store.Get<FormulaHandler>(handlerKey);
			if (h == null) return handlerKey > 1 ? Result.NoDataFound : Result.Success;
			result = h.Evaluate(args);
			return Result.Success;
		}
	}
}

namespace Welririx.Core.AccessControl
{
	public interface IAccessUser
	{
		Welririx.Resources.Employee Employee { get; }
		bool HasAccess(params string[] path);
	}


	/// <summary>The user: its employee and the access paths granted to it (a granted path grants everything below it).</summary>
	public class AccessUser : IAccessUser
	{
		public AccessUser(string employeeId, params string[] rights)
		{
			Employee = new Welririx.Resources.Employee { EmployeeID = employeeId };
			Rights = new List<string>(rights);
		}

		public Welririx.Resources.Employee Employee { get; set; }
		public List<string> Rights { get; private set; }
		public UserInfo UserInfo { get { return new UserInfo(this); } }

		/// <summary>The user of the current session: the seed data's demo user unless a test set another.</summary>
		public static AccessUser Current
		{
			get
			{
				HttpContext ctx = HttpContext.Current;
				AccessUser u = ctx != null && ctx.Session != null ? (AccessUser)ctx.Session["Welririx.User"] : s_user;
				if (u == null)
				{
					u = Store.DemoUser();
					if (ctx != null && ctx.Session != null) ctx.Session["Welririx.User"] = u; else s_user = u;
				}
				return u;
			}
			set { s_user = value; }
		}
		private static AccessUser s_user;

		public bool HaveAccRight(string path)
		{
			string p = (path ?? "").Trim('/');
			return Rights.Any(r => p == r || p.StartsWith(r + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(p, r, StringComparison.OrdinalIgnoreCase));
		}
		public bool HaveAccRight(string path, string statusPath) { return HaveAccRight(path) && HaveAccRight(statusPath); }
		public bool HasAccess(params string[] path) { return HaveAccRight(string.Join("/", path.Select(s => (s ?? "").Trim()))); }

		public Result GetAccPath(int accessId, ref string path)
		{
			path = Store.AccessPath(accessId);
			return path == null ? Result.NoDataFound : Result.Success;
		}
		public Result GetAccessPath(int accessId, out IList<string> path)
		{
			string p = Store.AccessPath(accessId);
			path = p == null ? null : p.Split('/').ToList();
			return p == null ? Result.NoDataFound : Result.Success;
		}
		/// <summary>Looks up the access item of the path (any path is known to the stand-in).</summary>
		public void GetAccessId(string[] path, out Result result) { result = Result.Success; }
		public bool HasAccess(IList<string> path) { return HaveAccRight(string.Join("/", path)); }

		/// <summary>No server licence is ever purchased in the stand-in.</summary>
		public bool HasPurchasedServerLicense(string product) { return false; }
		public DataProvider GetProvider() { return new DataProvider(); }
	}

	public class DataProvider
	{
		public int GetInt(object o) { return Converter.CastToInt(o); }
	}
}
