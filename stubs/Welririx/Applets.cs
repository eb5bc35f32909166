// Stand-in for the Welririx platform: the applet base classes and the host that runs applets in the browser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] info);
}

namespace Welririx.UI.Web
{
	public enum PageValidationMode { Strict, DisableAll }

	/// <summary>The context handed to an applet's event procedure.</summary>
	public class VisualContext : Context
	{
		public VisualContext(string instanceId, System.Web.UI.Page page, object source, string appletId, string moniker, object a, object b) : base(appletId)
		{
			Page = page;
			Moniker = moniker;
		}

		public string Moniker { get; set; }
	}

	/// <summary>Keeps applets in the session and starts them by moniker.</summary>
	public static class AppletHost
	{
		public const string StartUrl = "~/Applet.axd";
		public const string HostUrl = "~/Host.axd";
		private static int s_next;

		public static IDictionary Items
		{
			get
			{
				HttpContext ctx = HttpContext.Current;
				if (ctx == null || ctx.Session == null) return s_items;
				IDictionary items = (IDictionary)ctx.Session["Welririx.Applets"];
				if (items == null) ctx.Session["Welririx.Applets"] = items = new Hashtable();
				return items;
			}
		}
		private static readonly Hashtable s_items = new Hashtable();

		public static VisualApplet Get(string id)
		{
			return id == null ? null : (VisualApplet)Items[id];
		}

		public static Type FindType(string moniker, string callerNamespace)
		{
			foreach (string name in new[] { moniker, callerNamespace + "." + moniker })
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = a.GetType(name, false);
					if (t != null) return t;
				}
			return null;
		}

		/// <summary>Creates the applet named by the moniker (a plain host applet for monikers of other modules).</summary>
		public static VisualApplet Create(string moniker, VisualApplet parent)
		{
			Type t = FindType(moniker, parent == null ? "" : parent.GetType().Namespace);
			VisualApplet applet = t != null && typeof(VisualApplet).IsAssignableFrom(t) ? (VisualApplet)Activator.CreateInstance(t) : new HostApplet();
			applet.AppletMoniker = t == null ? moniker : t.FullName;
			applet.VContext = new Context(applet.GetType().Name + "_" + (++s_next).ToString() + "_" + Guid.NewGuid().ToString("N").Substring(0, 6));
			applet.Parent = parent;
			applet.CurrentUser = parent != null ? parent.CurrentUser : AccessUser.Current;
			Items[applet.VContext.InstanceId] = applet;
			return applet;
		}

		/// <summary>SetDefaultValues, then the InitView overload that fits the arguments.</summary>
		public static Result Start(VisualApplet applet, object[] args)
		{
			Result ret = applet.CallSetDefaultValues();
			if (!ret.IsSuccess) return ret;
			return applet.InvokeInitView(args ?? new object[0]);
		}

		/// <summary>Picks the method named by name whose parameters take the arguments.</summary>
		public static MethodInfo FindMethod(Type t, string name, object[] args)
		{
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != name) continue;
				ParameterInfo[] ps = m.GetParameters();
				int score = Score(ps, args);
				if (score < 0) continue;
				int depth = 0;
				for (Type d = m.DeclaringType; d != null; d = d.BaseType) depth++;
				score = score * 100 + depth;
				if (score > bestScore) { best = m; bestScore = score; }
			}
			return best;
		}

		private static int Score(ParameterInfo[] ps, object[] args)
		{
			bool isParams = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
			if (ps.Length == args.Length)
			{
				int score = 2;
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					if (args[i] == null) { if (pt.IsValueType) return isParams && i == ps.Length - 1 ? 0 : -1; continue; }
					if (pt.IsInstanceOfType(args[i])) { score += pt == args[i].GetType() ? 2 : 1; continue; }
					if (pt.IsArray && args[i] is ArrayList && !(isParams && i == ps.Length - 1) && ((ArrayList)args[i]).Cast<object>().All(x => pt.GetElementType().IsInstanceOfType(x))) { score += pt == typeof(object[]) ? 1 : 2; continue; }
					if (isParams && i == ps.Length - 1) return 0;
					return -1;
				}
				return score;
			}
			return isParams && args.Length >= ps.Length - 1 ? 0 : -1;
		}

		public static object Invoke(object target, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] call = args;
			bool isParams = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
			if (isParams && !(ps.Length == args.Length && (args[args.Length - 1] == null || args[args.Length - 1] is object[])))
			{
				call = new object[ps.Length];
				Array.Copy(args, call, ps.Length - 1);
				call[ps.Length - 1] = args.Skip(ps.Length - 1).ToArray();
			}
			for (int i = 0; i < ps.Length && i < call.Length; i++)
				if (ps[i].ParameterType.IsArray && call[i] is ArrayList) call[i] = ((ArrayList)call[i]).ToArray(ps[i].ParameterType.GetElementType());
			try { return m.Invoke(target, call); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}

	/// <summary>Base of every applet: state, components, views, child applets and messages.</summary>
	public abstract class VisualApplet
	{
		private Hashtable m_state = new Hashtable();
		private ComponentList m_compList = new ComponentList();
		private Hashtable m_names = new Hashtable();
		private List<string> m_views = new List<string>();
		private HashSet<string> m_loaded = new HashSet<string>();
		private List<string> m_messages = new List<string>();
		private Hashtable m_validation = new Hashtable();
		private string m_defaultTitle = "";

		/// <summary>The applet's moniker (its full class name).</summary>
		public string AppletMoniker { get; set; }
		public Context VContext { get; set; }
		public AccessUser CurrentUser { get; set; }
		public VisualApplet Parent { get; set; }
		/// <summary>The caller: its applet id and the callback run when this applet closes (null when started from the menu).</summary>
		public AppletDelegate ParentDelegate { get; set; }
		public string Title { get; set; }
		public string AppletID { get { return VContext.InstanceId; } }
		public string AppletId { get { return VContext.InstanceId; } }
		public ComponentList CompList { get { return m_compList; } }
		public bool PerformToWindow { get; set; }
		public bool IsClean { get; set; }
		public PageValidationMode PageValidationMode { get; set; }
		public string DefaultTitle { get { return m_defaultTitle; } set { m_defaultTitle = value; } }
		public IList<string> Messages { get { return m_messages; } }
		public IDictionary ValidationMessages { get { return m_validation; } }
		public IDictionary DecoratedNames { get { return m_names; } }
		public ArrayList Commands { get; } = new ArrayList();
		/// <summary>User controls loaded into tabs and containers, by container name.</summary>
		public IDictionary Contents { get; } = new Hashtable();
		/// <summary>The key contained applets are started with: the first component's key.</summary>
		public virtual object PrimaryKey
		{
			get
			{
				foreach (DictionaryEntry de in CompList)
				{
					System.Reflection.PropertyInfo p = de.Value == null ? null : de.Value.GetType().GetProperty("PrimaryKey");
					if (p != null) return p.GetValue(de.Value, null);
				}
				return null;
			}
		}
		private HashSet<string> m_set = new HashSet<string>();
		public bool WasSet(string key) { return m_set.Contains(key); }
		public void ClearSet() { m_set.Clear(); }
		public bool Closed { get; private set; }
		/// <summary>Where the browser goes at the end of this request (null: stay on the page).</summary>
		public string NextUrl { get; set; }

		public Welririx.UI.Web.Controls.Page Page { get { return VContext.Page as Welririx.UI.Web.Controls.Page; } }
		public string PagePath
		{
			get
			{
				string ns = GetType().Namespace ?? "";
				return "~/" + (ns.StartsWith("Welririx.") ? ns.Substring(9) : ns).Replace('.', '/');
			}
		}
		protected virtual string PageUrl { get { return ViewPage; } }
		public string ViewPage { get { return m_views.Count == 0 ? null : m_views[m_views.Count - 1]; } }
		public string ViewUrl
		{
			get
			{
				string v = ViewPage;
				if (v == null) return null;
				// a contained applet's own view is shown in its container on the parent's page
				if (m_views.Count == 1 && Parent != null && ((Hashtable)Parent.Contents).ContainsValue(AppletID)) return Parent.ViewUrl;
				return v.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase) ? AppletHost.HostUrl + "?aid=" + AppletID : v + "?aid=" + AppletID;
			}
		}

		#region Lifecycle
		internal Result CallSetDefaultValues() { return SetDefaultValues(); }
		internal Result CallInitialLoad() { return InitialLoad(); }
		internal Result CallRetrieveStateSettings() { return RetrieveStateSettings(); }
		internal void CallSaveStateSettings(bool final) { SaveStateSettings(final); }
		public bool IsLoaded(string view) { return m_loaded.Contains(view); }
		public void MarkLoaded(string view) { m_loaded.Add(view); }

		internal Result InvokeInitView(object[] args)
		{
			MethodInfo m = AppletHost.FindMethod(GetType(), "InitView", args);
			if (m == null && args.Length > 1 && (m = AppletHost.FindMethod(GetType(), "InitView", new object[] { args })) != null)
				return (Result)AppletHost.Invoke(this, m, new object[] { args });
			if (m == null) m = AppletHost.FindMethod(GetType(), "InitView", new object[0]);
			return (Result)AppletHost.Invoke(this, m, m.GetParameters().Length == 0 ? new object[0] : args);
		}

		public virtual Result InitView() { return Result.Success; }
		public virtual Result InitView(object key) { return InitView(); }
		public virtual Result InitViewEx(object key, UserControlContainer ucc) { return InitView(); }
		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result RetrieveStateSettings() { return Result.Success; }
		protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
		protected virtual void SaveStateSettings() {}
		protected virtual Result LoadPrimaryComponent() { return Result.Success; }
		protected virtual void CleanUpStateSettings() {}
		public virtual Result OnValidate() { return Result.Success; }
		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl) { BusObjColl = new BusObjPageCollection(); return Result.Success; }
		internal virtual Result AfterInitialLoad() { return Result.Success; }
		#endregion

		#region State
		public object GetStateValue(string key) { return m_state[key]; }
		public void SaveStateValue(string key, object value) { m_state[key] = value; }
		public void ClearStateValue(string key) { m_state.Remove(key); }
		#endregion

		#region Components and strings
		public object NewComponent(string moniker) { return ServerApplication.NewComponent(moniker, null, CurrentUser); }
		public object NewComponent(string moniker, object user) { return ServerApplication.NewComponent(moniker, null, user); }
		public T NewComponent<T>() { return (T)ServerApplication.NewComponent(typeof(T), CurrentUser); }

		public string LoadLocalString(string key) { return Strings.Load(key, null); }
		public string LoadLocalString(string key, params object[] args) { return Strings.Load(key, args); }
		public Result LoadLocalString(ref string s, string key) { s = Strings.Load(key, null); return Strings.Has(key) ? Result.Success : new Result(ResCodes.LocalStringLoadError); }
		public Result LoadLocalString(ref string s, string key, params object[] args) { s = Strings.Load(key, args); return Strings.Has(key) ? Result.Success : new Result(ResCodes.LocalStringLoadError); }
		#endregion

		#region Controls
		/// <summary>The posted name of a control of this applet's page, or null when the page has none.</summary>
		public string GetDecoratedName(string id)
		{
			if (id == null) return null;
			if (m_names.ContainsKey(id)) return (string)m_names[id];
			if (m_names.ContainsValue(id)) return id;
			foreach (DictionaryEntry de in m_names) if (((string)de.Value).Replace('$', '_') == id) return (string)de.Value;
			return null;
		}

		private string KeyOf(string key)
		{
			if (key == null) return null;
			if (VContext.ControlValues.Contains(key)) return key;
			string d = GetDecoratedName(key);
			if (d != null) return d;
			int bang = key.IndexOf('!');
			if (bang > 0) return KeyOf(key.Substring(0, bang)) + key.Substring(bang);
			return key;
		}

		public object GetControlValue(string key)
		{
			int bang = key == null ? -1 : key.IndexOf('!');
			if (bang > 0 && !VContext.ControlValues.Contains(key))
			{
				GridState gs = GetControlValue(key.Substring(0, bang)) as GridState;
				if (gs == null || gs.SelectedRows.Count == 0) return null;
				GridState.GridCell cell = gs.SelectedRows[0].Cells.GetByBind(key.Substring(bang + 1));
				return cell == null ? null : Converter.CastToString(cell.Value);
			}
			return VContext.ControlValues[KeyOf(key)];
		}

		public Result SetControlValue(string key, object value)
		{
			int bang = key == null ? -1 : key.IndexOf('!');
			if (bang > 0 && !VContext.ControlValues.Contains(key))
			{
				GridState gs = GetControlValue(key.Substring(0, bang)) as GridState;
				if (gs != null && gs.SelectedRows.Count > 0)
				{
					GridState.GridCell cell = gs.SelectedRows[0].Cells.GetByBind(key.Substring(bang + 1));
					if (cell != null) { cell.Value = value; gs.SelectedRows[0].Dirty = true; return Result.Success; }
				}
				return Result.NoDataFound;
			}
			VContext.ControlValues[KeyOf(key)] = value;
			m_set.Add(KeyOf(key));
			return Result.Success;
		}

		public Result SetControlValueContaining(string part, object value)
		{
			foreach (string k in ControlKeysContaining(part)) return SetControlValue(k, value);
			return Result.NoDataFound;
		}

		private IEnumerable<string> ControlKeysContaining(string part)
		{
			if (part == null) yield break;
			if (m_names.ContainsKey(part)) yield return (string)m_names[part];
			foreach (DictionaryEntry de in m_names)
				if (((string)de.Key).Contains(part)) yield return (string)de.Value;
			foreach (DictionaryEntry de in VContext.ControlValues)
				if (((string)de.Key).Contains(part)) yield return (string)de.Key;
		}

		public object GetControlValueContaining(string part)
		{
			foreach (string k in ControlKeysContaining(part)) return VContext.ControlValues[k];
			return null;
		}
		public object GetControlValContaining(string part) { return GetControlValueContaining(part); }
		public T GetControlValContaining<T>(string part) { object o = GetControlValueContaining(part); return o is T ? (T)o : default(T); }
		public T GetControlValueContaining<T>(string part) { return GetControlValContaining<T>(part); }

		public System.Web.UI.Control FindControl(string id)
		{
			return VContext.Page == null ? null : Welririx.UI.Web.Controls.Page.FindDeep(VContext.Page, id);
		}

		public Result SetValidationMessage(string controlId, string message)
		{
			if (controlId != null && controlId.IndexOf('!') > 0) controlId = controlId.Substring(0, controlId.IndexOf('!'));
			m_validation[GetDecoratedName(controlId) ?? controlId] = message;
			return Result.Success;
		}

		/// <summary>Required fields that are empty get a validation message.</summary>
		public bool ValidatePageControls()
		{
			if (PageValidationMode == PageValidationMode.DisableAll || VContext.Page == null) return m_validation.Count == 0;
			bool ok = m_validation.Count == 0;
			foreach (EditBox eb in Welririx.UI.Web.Controls.Page.All<EditBox>(VContext.Page))
				if (eb.Required && eb.Visible && string.IsNullOrWhiteSpace(Converter.CastToString(VContext.ControlValues[eb.UniqueID])))
				{
					m_validation[eb.UniqueID] = "Required";
					ok = false;
				}
			return ok;
		}
		#endregion

		public T FindControl<T>(string id) where T : System.Web.UI.Control { return FindControl(id) as T; }
		public bool InViewPage { get { return VContext.Page != null; } }

		public Result SetControlAttribute(string control, string attribute, object value)
		{
			Commands.Add(new CmdSetControlAttribute(control != null && control.EndsWith("_Outer") ? control.Substring(0, control.Length - 6) : control, attribute, value));
			return Result.Success;
		}

		public Result ShowControl(string control, bool visible) { return SetControlAttribute(control, "Visible", visible); }

		/// <summary>Loads the user control into the tab page of the tab pane and shows that tab.</summary>
		public Result FillTab(string pane, string tab, string url)
		{
			TabPage tp = FindControl(tab) as TabPage;
			if (tp == null) return Result.NoDataFound;
			tp.AppletId = AppletID;
			Result r = tp.LoadContent(url);
			SetCurrentTab(pane, tab);
			return r;
		}

		public void SetCurrentTab(string pane, string tab)
		{
			TabPage tp = FindControl(tab) as TabPage;
			if (tp != null && tp.Parent != null) Contents["tab:" + tp.Parent.UniqueID] = tp.ID;
		}

		public object UnwrapArray(object o)
		{
			object[] a = o as object[];
			return a != null && a.Length == 1 ? UnwrapArray(a[0]) : o;
		}

		/// <summary>Saves every component of the applet.</summary>
		public Result DefaultSaveRule()
		{
			Result r = Result.Success;
			foreach (DictionaryEntry de in CompList) if (de.Value is IComponent) r += ((IComponent)de.Value).Update();
			return r;
		}

		public void ReturnToHomePage() { NextUrl = "~/Default.aspx"; }

		/// <summary>Reloads the grids filled from a source.</summary>
		public Result UpdateGridStates()
		{
			foreach (object v in VContext.ControlValues.Values) if (v is GridState) ((GridState)v).Refresh(true);
			return Result.Success;
		}

		public Result ToChildApplets() { return Result.Success; }

		public IList<VisualDelegate> ChildDelegates
		{
			get { return AppletHost.Items.Values.OfType<VisualApplet>().Where(a => a.Parent == this && !a.Closed).Select(a => new VisualDelegate(a)).ToList(); }
		}

		/// <summary>Writes the key a popup hands back into the control that opened it.</summary>
		public Result SystemPopupClosed(params object[] info)
		{
			GridState gs = info != null && info.Length > 0 ? info[0] as GridState : null;
			if (gs == null || VContext.SourceID == null) return Result.NoDataFound;
			string target = VContext.SourceID.EndsWith("$pick") ? VContext.SourceID.Substring(0, VContext.SourceID.Length - 5) : VContext.SourceID;
			return SetControlValue(target, Converter.CastToString(gs.SelectedKey));
		}

		#region Views and messages
		private Result Show(string url, bool push)
		{
			if (!push && m_views.Count > 0) m_views[m_views.Count - 1] = url;
			else m_views.Add(url);
			m_loaded.Remove(url);
			NextUrl = ViewUrl;
			return Result.Success;
		}

		public Result SetViewPage(string url) { return Show(url, false); }
		public Result OpenWindow(string url, int width, int height) { return Show(url, m_views.Count > 0 && PerformToWindow); }
		public Result OpenWindow(string url, int width, int height, string title) { Title = title; return OpenWindow(url, width, height); }
		public Result OpenModalWindow(string url, int width, int height, string title) { Title = title; return Show(url, m_views.Count > 0); }
		public Result OpenModalWindow(string url, int width, int height) { return Show(url, m_views.Count > 0); }

		public Result OpenMessageBox(string message) { m_messages.Add(message ?? ""); return Result.Success; }
		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type) { return OpenMessageBox(message); }
		public void OpenErrorBox(Exception e) { m_messages.Add("Error: " + (e == null ? "" : e.Message)); }
		public Result OpenErrorBox(Result r) { m_messages.Add("Error: " + r.Message); return r; }

		public Result SwapView(string containerId, string url, out CmdSwapView cmd)
		{
			cmd = new CmdSwapView(containerId, url);
			Commands.Add(cmd);
			UserControlContainer ucc = FindControl(containerId) as UserControlContainer;
			if (ucc == null) return Result.NoDataFound;
			Contents[ucc.UniqueID] = url;
			ucc.Controls.Clear();
			System.Web.UI.Control uc = ucc.Page.LoadControl(url);
			uc.ID = ucc.ID + "_content";
			ucc.Controls.Add(uc);
			return Result.Success;
		}
		#endregion

		#region Child applets
		public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
		{
			VisualApplet child = AppletHost.Create(moniker, this);
			child.ParentDelegate = new AppletDelegate(this, callback);
			child.VContext.SourceID = VContext.SourceID;
			Result ret = AppletHost.Start(child, args);
			if (child.Closed) return ret;
			if (child.ViewPage != null) { NextUrl = child.NextUrl ?? child.ViewUrl; child.NextUrl = null; }
			else if (!(child is ContainedVisualApplet)) child.NextUrl = null;
			return ret;
		}

		/// <summary>Opens a search over the given view; the selected rows go back to the callback.</summary>
		public Result OpenCustomSearchWindow(EventDelegate callback, bool modal, bool searchOnOpen, string page)
		{
			return CallChildApplet(typeof(Welririx.Search.CustomSearchApplet).FullName, callback, modal, searchOnOpen, page);
		}

		public Result CallParentDelegate(string method, params object[] args)
		{
			if (Parent == null) return Result.NoDataFound;
			MethodInfo m = AppletHost.FindMethod(Parent.GetType(), method, args ?? new object[0]);
			return m == null ? Result.NoDataFound : (Result)AppletHost.Invoke(Parent, m, args ?? new object[0]);
		}

		public object GetDelegateProperty(AppletDelegate d, string name)
		{
			object target = d == null ? null : d.Applet;
			PropertyInfo p = target == null ? null : target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return p == null ? null : p.GetValue(target, null);
		}

		/// <summary>Closes the current modal page of this applet, or the applet itself, and hands the values to the caller.</summary>
		private Result Close(bool modal, string method, object[] info)
		{
			if (modal && m_views.Count > 1)
			{
				m_loaded.Remove(ViewPage);
				m_views.RemoveAt(m_views.Count - 1);
				Title = null;
				NextUrl = ViewUrl;
				if (method == null) return Result.Success;
				// the view below the modal calls the method when it is shown again (a later request, as the opener window does)
				m_pending = new object[] { method, info };
				return Result.Success;
			}
			Closed = true;
			CleanUpStateSettings();
			AppletHost.Items.Remove(AppletID);
			VisualApplet parent = Parent;
			Result ret = Result.Success;
			if (parent != null)
			{
				foreach (string m in m_messages) parent.Messages.Add(m);
				m_messages.Clear();
				parent.NextUrl = parent.ViewUrl;
				if (method != null)
				{
					MethodInfo m = AppletHost.FindMethod(parent.GetType(), method, info);
					if (m != null) ret = (Result)AppletHost.Invoke(parent, m, info);
				}
				else if (info != null && ParentDelegate != null && ParentDelegate.Callback != null) ret = ParentDelegate.Callback(info);
				NextUrl = parent.NextUrl ?? parent.ViewUrl;
			}
			else NextUrl = "~/Default.aspx";
			return ret ?? Result.Success;
		}

		private object[] m_pending;

		/// <summary>Runs the method a closed modal view named for this view (with its arguments when it takes them).</summary>
		public Result RunPending()
		{
			object[] p = m_pending;
			m_pending = null;
			if (p == null) return Result.Success;
			object[] args = (object[])p[1];
			MethodInfo m = AppletHost.FindMethod(GetType(), (string)p[0], args);
			if (m == null) m = AppletHost.FindMethod(GetType(), (string)p[0], args = new object[0]);
			ValidationMessages.Clear();
			return m == null ? Result.NoDataFound : (Result)AppletHost.Invoke(this, m, args);
		}

		public Result CloseView(bool updated, params object[] info) { return Close(false, null, info != null && info.Length > 0 ? info : new object[] { updated }); }
		public Result CloseView(params object[] info) { return Close(false, null, info ?? new object[0]); }
		public Result CloseView() { return Close(false, null, new object[0]); }
		/// <summary>Closes the applet without handing anything back (the window's close box).</summary>
		public Result CancelView() { return Close(false, null, null); }
		public Result CloseModalView() { return Close(true, null, new object[0]); }
		public Result CloseModalView(bool updated, params object[] info) { return Close(true, null, new object[] { updated }.Concat(info ?? new object[0]).ToArray()); }
		public Result CloseModalView(object[] info) { return Close(true, null, info); }
		public Result CloseModalView(string method, params object[] args) { return Close(true, method, args ?? new object[0]); }

		public static Result CallEventProc(VisualContext ctx, string method, object[] args, bool b)
		{
			VisualApplet a = AppletHost.Get(ctx.InstanceId);
			if (a == null) return Result.NoDataFound;
			MethodInfo m = AppletHost.FindMethod(a.GetType(), method, args ?? new object[0]);
			return m == null ? Result.NoDataFound : (Result)AppletHost.Invoke(a, m, args ?? new object[0]);
		}
		#endregion
	}

	/// <summary>A child applet as its parent sees it.</summary>
	public class VisualDelegate
	{
		public VisualDelegate(VisualApplet applet) { AppletID = applet.AppletID; Moniker = applet.AppletMoniker; }
		public string AppletID { get; private set; }
		public string Moniker { get; private set; }
	}

	public class AppletDelegate
	{
		public AppletDelegate(VisualApplet applet, EventDelegate callback) { Applet = applet; Callback = callback; }
		public VisualApplet Applet { get; private set; }
		public EventDelegate Callback { get; private set; }
		public string AppletID { get { return Applet.AppletID; } }
		public string Moniker { get { return Applet.AppletMoniker; } }
	}

	public abstract class ChildVisualApplet : VisualApplet
	{
		/// <summary>Grid maintenance: the base stores the added, updated and deleted rows in their components.</summary>
		protected virtual Result AddGridRows(GridState gs) { return GridRows.Add(this, gs); }
		protected virtual Result UpdateGridRows(GridState gs) { return GridRows.Update(this, gs); }
		protected virtual Result DeleteGridRows(GridState gs) { return GridRows.Delete(this, gs, null); }
		protected virtual Result DeleteGridRows(GridState gs, string comp) { return GridRows.Delete(this, gs, comp); }

		internal Result CallDeleteGridRows(GridState gs, string comp) { return DeleteGridRows(gs, comp); }

		/// <summary>The grid's save: the rows ticked for delete, then the edited rows, then the new row.</summary>
		public Result SaveGridRows(GridState gs)
		{
			Result r = Result.Success;
			string comp = gs.Grid == null || string.IsNullOrEmpty(gs.Grid.Bind) ? null : gs.Grid.Bind.Split('.')[0];
			if (gs.DeletedKeys.Count > 0) r += comp == null ? DeleteGridRows(gs) : DeleteGridRows(gs, comp);
			if (gs.UpdatedRows.Count > 0) r += UpdateGridRows(gs);
			if (gs.AddedRows.Count > 0) r += AddGridRows(gs);
			gs.AddedRows = new GridState.GridRowCollection(new GridState.GridRow[0]);
			gs.UpdatedRows = new GridState.GridRowCollection(new GridState.GridRow[0]);
			gs.DeletedKeys = new ArrayList();
			return r;
		}
	}

	/// <summary>An applet that lives inside another applet's page (a user control container).</summary>
	public abstract class ContainedVisualApplet : ChildVisualApplet
	{
		/// <summary>Shows the applet's user control (PageUrl) in the container.</summary>
		public override Result InitViewEx(object key, UserControlContainer ucc)
		{
			Result r = InitView();
			return r.IsSuccess && ViewPage == null && PageUrl != null ? SetViewPage(PageUrl) : r;
		}
	}

	/// <summary>The plain host-applet page for applets of other modules: shows the moniker and arguments and returns what the user types.</summary>
	public class HostApplet : ChildVisualApplet
	{
		public object[] Arguments { get; private set; }

		/// <summary>One argument or none (the overloads the host would otherwise pick) opens the page too.</summary>
		public override Result InitView() { return InitView(new object[0]); }
		public override Result InitView(object key) { return InitView(new object[] { key }); }

		public Result InitView(params object[] args)
		{
			Arguments = args;
			return OpenWindow("~/HostApplet.axd", 600, 400);
		}

		public Result ReturnValue()
		{
			string value = Converter.CastToString(GetControlValue("ebValue")).Trim();
			GridState gs = new GridState("intName");
			gs.AddRow(value, new[] { "intName", "Code" }, new object[] { value, value });
			gs.SelectRow(value);
			return CloseView(new object[] { gs });
		}

		/// <summary>Hands the typed values, separated by commas, back to the caller as its arguments.</summary>
		public Result ReturnValues()
		{
			return CloseView(Converter.CastToString(GetControlValue("ebValue")).Split(',').Select(v => (object)v.Trim()).ToArray());
		}

		public Result Cancel() { return CloseView(); }
	}
}
