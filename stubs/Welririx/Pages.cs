// Stand-in for the Welririx platform: the page base classes and the host pages that run applets in the browser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.Data;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Page of an applet (?aid=instance): first load runs InitialLoad, a postback copies the posted values into the
	/// applet's control values and bound components and runs the method of the clicked control; then the values,
	/// messages and commands are shown, or the browser goes where the applet asked.
	/// </summary>
	public class Page : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
	{
		private Dictionary<string, string> m_validation = new Dictionary<string, string>();
		private List<Action> m_inserts = new List<Action>();

		public string HeaderTitle { get; set; }
		/// <summary>The moniker of the applet the page starts when it is opened without one.</summary>
		public string Applet { get; set; }
		public VisualApplet HostedApplet { get; private set; }

		public Result AddCommand(PageCommand cmd)
		{
			if (HostedApplet != null) HostedApplet.Commands.Add(cmd);
			return Result.Success;
		}

		public static Control FindDeep(Control root, string id)
		{
			if (root == null || id == null) return null;
			foreach (Control c in root.Controls)
			{
				if (c.ID == id || c.UniqueID == id) return c;
				Control f = FindDeep(c, id);
				if (f != null) return f;
			}
			return null;
		}

		public static IEnumerable<T> All<T>(Control root) where T : class
		{
			foreach (Control c in root.Controls)
			{
				if (c is T) yield return (T)(object)c;
				foreach (T t in All<T>(c)) yield return t;
			}
		}

		/// <summary>
		/// Falls back to a depth-first search of every descendant by ID or UniqueID. The
		/// System.Web.UI.Page base looks only in the page's own naming container, so it misses a
		/// control with a plain ID inside a user control or another naming container.
		/// </summary>
		public override Control FindControl(string id) { return base.FindControl(id) ?? FindDeep(this, id); }
		public T FindControl<T>(string id) where T : Control { return FindControl(id) as T; }
		public Control FindByName(string name) { return FindDeep(this, name); }
		public void ShowValidation(string control, string message) { m_validation[control] = message; }

		/// <summary>The applet whose view this control belongs to: a contained applet's container, else the page's.</summary>
		public VisualApplet AppletOf(Control c)
		{
			for (Control p = c; p != null; p = p.Parent)
			{
				UserControlContainer ucc = p as UserControlContainer;
				if (ucc != null && ucc.AppletId != null && AppletHost.Get(ucc.AppletId) != null) return AppletHost.Get(ucc.AppletId);
			}
			return HostedApplet;
		}

		protected virtual string ViewPath { get { return AppRelativeVirtualPath; } }

		protected override void OnInit(EventArgs e)
		{
			HostedApplet = AppletHost.Get(Request["aid"]);
			if (HostedApplet != null)
			{
				HostedApplet.VContext.Page = this;
				Title = HostedApplet.Title ?? HostedApplet.DefaultTitle;
			}
			base.OnInit(e);
			HtmlForm top = All<HtmlForm>(this).FirstOrDefault();
			((Control)top ?? this).Controls.AddAt(0, m_top);
			if (HostedApplet != null) LoadContents(this);
		}

		/// <summary>The title and messages go here: a place that is there on every request, so the saved view state still fits the controls.</summary>
		private WC.PlaceHolder m_top = new WC.PlaceHolder();

		/// <summary>Reloads the user controls that tabs and containers showed, so their posted values arrive.</summary>
		private void LoadContents(Control root)
		{
			foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained()))
				foreach (DictionaryEntry de in a.Contents.Cast<DictionaryEntry>().ToList())
				{
					TabPage tp = FindDeep(this, (string)de.Key) as TabPage;
					if (tp != null) tp.Load((string)de.Value);
					UserControlContainer ucc = FindDeep(this, (string)de.Key) as UserControlContainer;
					if (ucc != null && ucc.Controls.Count == 0) ucc.Controls.Add(LoadNamed(ucc, (string)de.Value));
				}
		}

		private IEnumerable<VisualApplet> Contained()
		{
			foreach (object o in AppletHost.Items.Values.Cast<object>().ToList())
			{
				VisualApplet a = o as VisualApplet;
				if (a != null && a.Parent == HostedApplet && a is ContainedVisualApplet) yield return a;
			}
		}

		internal static void Register(VisualApplet a, Control root)
		{
			foreach (Control c in Descendants(root))
			{
				if (c.ID == null) continue;
				a.DecoratedNames[c.ID] = c.UniqueID;
				if (c is CheckBox && !a.VContext.ControlValues.Contains(c.UniqueID) && !a.VContext.ControlValues.Contains(c.ID)) a.VContext.ControlValues[c.UniqueID] = ((CheckBox)c).Checked;
				if (c.ID != c.UniqueID && a.VContext.ControlValues.Contains(c.ID))
				{
					a.VContext.ControlValues[c.UniqueID] = a.VContext.ControlValues[c.ID];
					a.VContext.ControlValues.Remove(c.ID);
				}
			}
		}

		private static IEnumerable<Control> Descendants(Control root)
		{
			foreach (Control c in root.Controls)
			{
				yield return c;
				foreach (Control d in Descendants(c)) yield return d;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			if (HostedApplet == null)
			{
				Controls.Add(new LiteralControl("<p class=\"messages\">This applet is no longer open. <a href=\"" + VirtualPathUtility.ToAbsolute("~/Default.aspx") + "\">Start page</a></p>"));
				base.OnLoad(e);
				return;
			}
			Register(HostedApplet, this);
			StartContained();
			string view = ViewPath;
			foreach (KeyValuePair<string, int[]> ids in (Dictionary<string, int[]>)HostedApplet.GetStateValue("Page.GridAccess:" + view) ?? new Dictionary<string, int[]>())
			{
				Grid g = FindDeep(this, ids.Key) as Grid;
				if (g != null) { g.AddAccessID = ids.Value[0]; g.EditAccessID = ids.Value[1]; g.DeleteAccessID = ids.Value[2]; g.ViewAccessID = ids.Value[3]; }
			}
			if (!IsPostBack)
			{
				if (!HostedApplet.IsLoaded(view))
				{
					HostedApplet.MarkLoaded(view);
					HostedApplet.Commands.Clear();
					Check(HostedApplet.CallRetrieveStateSettings());
					Check(HostedApplet.CallInitialLoad());
					Check(HostedApplet.AfterInitialLoad());
					FillFirstTabs();
					foreach (VisualApplet c in Contained()) { c.VContext.Page = this; Register(c, this); }
					Register(HostedApplet, this);
				}
				else foreach (string id in (IEnumerable<string>)HostedApplet.GetStateValue("Page.Disabled:" + view) ?? new string[0])
				{
					WC.WebControl wc = FindDeep(this, id) as WC.WebControl;
					if (wc != null) wc.Enabled = false;
				}
				foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained()).ToList())
					try { Check(a.RunPending()); }
					catch (Exception ex) { a.Messages.Add("Error: " + ex.Message); }
			}
			else
			{
				Collect();
				Dispatch();
			}
			base.OnLoad(e);
		}

		/// <summary>The plain document of a page built in code (no markup): its title and the form its controls go into.</summary>
		protected HtmlForm AddForm(string title)
		{
			HtmlForm form = new HtmlForm { ID = "form1" };
			Controls.Add(new LiteralControl("<!DOCTYPE html><html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body>"));
			Controls.Add(form);
			Controls.Add(new LiteralControl("</body></html>"));
			return form;
		}

		/// <summary>Loads a user control with a name that stays the same from one request to the next.</summary>
		protected Control LoadNamed(Control container, string url)
		{
			Control uc = LoadControl(url);
			uc.ID = container.ID + "_content";
			return uc;
		}

		/// <summary>Tabs fill on demand: a tab pane's first tab whose content is not loaded runs its method.</summary>
		private void FillFirstTabs()
		{
			foreach (TabPane pane in All<TabPane>(this).ToList())
			{
				TabPage tp = pane.Pages.FirstOrDefault(p => p.Visible);
				if (tp == null || string.IsNullOrEmpty(tp.Method) || tp.Controls.OfType<UserControl>().Any()) continue;
				VisualApplet a = AppletHost.Get(tp.AppletId) ?? AppletOf(pane);
				tp.AppletId = a.AppletID;
				Run(a, pane, tp.Method, new object[] { tp.ID });
			}
		}

		/// <summary>Starts the contained applets named by containers (InitViewEx with the parent's key) once, and again when the parent's key changes.</summary>
		private void StartContained()
		{
			foreach (UserControlContainer ucc in All<UserControlContainer>(this).ToList())
			{
				if (string.IsNullOrEmpty(ucc.AppletMoniker)) continue;
				string known = (string)HostedApplet.Contents["ucc:" + ucc.UniqueID];
				VisualApplet child = AppletHost.Get(known);
				string key = Converter.CastToString(HostedApplet.PrimaryKey);
				if (child != null && (string)HostedApplet.Contents["uccKey:" + ucc.UniqueID] != key) { AppletHost.Items.Remove(child.AppletID); child = null; }
				if (child == null)
				{
					HostedApplet.Contents["uccKey:" + ucc.UniqueID] = key;
					child = AppletHost.Create(ucc.AppletMoniker, HostedApplet);
					child.ParentDelegate = new AppletDelegate(HostedApplet, null);
					child.VContext.Page = this;
					HostedApplet.Contents["ucc:" + ucc.UniqueID] = child.AppletID;
					Check(child.CallSetDefaultValues());
					Check(child.InitViewEx(HostedApplet.PrimaryKey, ucc));
					if (child.ViewPage != null && ucc.Controls.Count == 0) ucc.Controls.Add(LoadNamed(ucc, child.ViewPage));
					child.NextUrl = null;
					ucc.AppletId = child.AppletID;
					Register(child, ucc);
					if (!child.IsLoaded("ucc")) { child.MarkLoaded("ucc"); Check(child.CallInitialLoad()); }
				}
				else
				{
					ucc.AppletId = child.AppletID;
					child.VContext.Page = this;
					if (child.ViewPage != null && ucc.Controls.Count == 0) ucc.Controls.Add(LoadNamed(ucc, child.ViewPage));
					Register(child, ucc);
				}
			}
		}

		private void Check(Result r)
		{
			if (r != null && r.HasFailed && !string.IsNullOrEmpty(r.Message)) HostedApplet.Messages.Add(r.Message);
		}

		/// <summary>Posted values into the control values (and bound components) of the applet that owns each control.</summary>
		private void Collect()
		{
			bool readOnly = ReadOnlyView();
			foreach (Control c in Descendants(this).ToList())
			{
				if (c.ID == null) continue;
				VisualApplet a = AppletOf(c);
				if (readOnly && a == HostedApplet && IsBoundField(c)) continue;
				object value = null;
				if (c is CheckBox) value = ((CheckBox)c).Checked;
				else if (c is WC.TextBox) value = ((WC.TextBox)c).Text;
				else if (c is Grid) value = CollectGrid(a, (Grid)c);
				else if (c is SearchRange) value = new[] { ((SearchRange)c).From, ((SearchRange)c).To };
				else continue;
				a.VContext.ControlValues[c.UniqueID] = value;
				IBoundControl b = c as IBoundControl;
				if (b != null && !string.IsNullOrEmpty(b.Bind) && !(a is Welririx.Search.SearchApplet) && c.Visible && !(c is WC.WebControl && !((WC.WebControl)c).Enabled) && !(c is WC.TextBox && ((WC.TextBox)c).ReadOnly))
					PathBinder.SetPath(a.CompList, b.Bind, value);
			}
		}

		/// <summary>An info viewer whose page has an Edit button is read-only until Edit is pressed: its bound fields show disabled and are not taken from the post.</summary>
		private bool ReadOnlyView()
		{
			InfoViewerApplet v = HostedApplet as InfoViewerApplet;
			return v != null && !v.Editing && All<Button>(this).Any(b => b.Method == "InfoEdit");
		}

		private static bool IsBoundField(Control c) { return c is IBoundControl && c is WC.WebControl && !string.IsNullOrEmpty(((IBoundControl)c).Bind); }

		private GridState CollectGrid(VisualApplet a, Grid g)
		{
			GridState s = a.VContext.ControlValues[g.UniqueID] as GridState ?? g.State;
			s.ID = g.ID;
			s.Grid = g;
			g.State = s;
			var posted = g.Posted ?? Request.Form;
			string[] sel = posted.GetValues(g.UniqueID + "$sel") ?? new string[0];
			foreach (GridState.GridRow r in s.Rows) r.Selected = sel.Contains(Converter.CastToString(r.Key));
			string[] del = posted.GetValues(g.UniqueID + "$del") ?? new string[0];
			s.DeletedKeys = new ArrayList(s.Rows.Where(r => del.Contains(Converter.CastToString(r.Key))).Select(r => r.Key).ToList());
			List<GridState.GridRow> updated = new List<GridState.GridRow>();
			int i = 0;
			foreach (GridState.GridRow r in s.Rows)
			{
				bool changed = false;
				foreach (GridState.GridCell cell in r.Cells)
				{
					string v = posted[g.UniqueID + "$r" + i + "$" + cell.Column.ID];
					if (v != null && v != Converter.CastToString(cell.Value)) { cell.Value = v; changed = true; }
					else if (v != null && cell.Value == null) cell.Value = v;
				}
				if (changed || r.Dirty) updated.Add(r);
				i++;
			}
			s.UpdatedRows = new GridState.GridRowCollection(updated);
			GridState.GridRow added = new GridState.GridRow(s);
			foreach (GridColumn c in g.AllColumns)
			{
				string v = posted[g.UniqueID + "$new$" + (c.ID ?? c.Bind)];
				if (v != null) added.Cells.Add(new GridState.GridCell(s.Columns.Ensure(c.ID ?? c.Bind, c.Bind), v));
			}
			s.AddedRows = new GridState.GridRowCollection(added.Cells.Cast<GridState.GridCell>().Any(x => ((string)x.Value).Length > 0) ? new[] { added } : new GridState.GridRow[0]);
			return s;
		}

		/// <summary>Runs the applet method named by the clicked control (button, picker, grid zoom).</summary>
		private void Dispatch()
		{
			foreach (string key in Request.Form.AllKeys.Where(k => k != null).ToList())
			{
				Control c = FindDeep(this, key);
				if (c is IMethodControl && !string.IsNullOrEmpty(((IMethodControl)c).Method))
				{
					Run(AppletOf(c), c, ((IMethodControl)c).Method, (c is Button ? ((Button)c).Arguments : null) ?? new object[0]);
					return;
				}
				if (key.EndsWith("$pickrow"))
				{
					Grid g = FindDeep(this, key.Substring(0, key.Length - 8)) as Grid;
					if (g == null) continue;
					GridState s = AppletOf(g).VContext.ControlValues[g.UniqueID] as GridState ?? g.State;
					if (!g.MultiSelect) s.ClearSelections();
					s.SelectRow(Request.Form[key]);
					Run(AppletOf(g), g, g.SelectMethod, new object[0]);
					return;
				}
				int z = key.IndexOf("$zoom$");
				if (z > 0)
				{
					Grid g = FindDeep(this, key.Substring(0, z)) as Grid;
					GridColumn col = g == null ? null : g.AllColumns.FirstOrDefault(x => (x.ID ?? x.Bind) == key.Substring(z + 6));
					if (col == null) continue;
					VisualApplet a = AppletOf(g);
					GridState.GridRow row = g.State.Rows.FirstOrDefault(r => Converter.CastToString(r.Key) == Request.Form[key]);
					if (row == null) continue;
					g.State.ClearSelections();
					row.Selected = true;
					GridState.GridCell zc = string.IsNullOrEmpty(col.ZoomColumn) ? null : row.Cells.GetByInternalColumnID(col.ZoomColumn);
					object rowKey = zc != null ? zc.Value : row.Key;
					a.VContext.SourceID = g.UniqueID;
					if (!string.IsNullOrEmpty(col.Method)) Run(a, g, col.Method, new object[] { rowKey });
					else Check(a.CallChildApplet(col.Zoom, null, rowKey));
					return;
				}
				if (key.EndsWith("$cmd") || key.EndsWith("$edit"))
				{
					Grid g = FindDeep(this, key.Substring(0, key.LastIndexOf('$'))) as Grid;
					bool edit = key.EndsWith("$edit");
					string method = g == null ? null : g.CommandMethod(edit ? "edit" : Request.Form[key]);
					if (method == null) continue;
					object rowKey = edit ? g.State.Rows.Select(r => r.Key).FirstOrDefault(k => Converter.CastToString(k) == Request.Form[key]) : null;
					if (edit) { g.State.ClearSelections(); g.State.SelectRow(rowKey); }
					Run(AppletOf(g), g, method, edit ? new object[] { rowKey } : new object[0]);
					return;
				}
				if (key.EndsWith("$tab"))
				{
					TabPane pane = FindDeep(this, key.Substring(0, key.Length - 4)) as TabPane;
					TabPage tp = pane == null ? null : FindDeep(pane, Request.Form[key]) as TabPage;
					if (tp == null) continue;
					VisualApplet a = AppletHost.Get(tp.AppletId) ?? AppletOf(pane);
					a.Contents["tab:" + pane.UniqueID] = tp.ID;
					pane.Current = tp.ID;
					if (!string.IsNullOrEmpty(tp.Method) && string.IsNullOrEmpty(tp.Content) && (AppletHost.FindMethod(a.GetType(), tp.Method, new object[] { tp.ID }) ?? AppletHost.FindMethod(a.GetType(), tp.Method, new object[0])) != null) { tp.AppletId = a.AppletID; Run(a, pane, tp.Method, new object[] { tp.ID }); }
					return;
				}
				if (key.EndsWith("$delete"))
				{
					Grid g = FindDeep(this, key.Substring(0, key.Length - 7)) as Grid;
					VisualApplet a = g == null ? null : AppletOf(g);
					if (!(a is ChildVisualApplet)) continue;
					a.VContext.SourceID = g.UniqueID;
					a.ValidationMessages.Clear();
					try { Check(((ChildVisualApplet)a).CallDeleteGridRows(g.State, g.Bind == null ? null : g.Bind.Split('.')[0])); }
					catch (Exception ex) { a.Messages.Add("Error: " + ex.Message); }
					return;
				}
				if (key.EndsWith("$save"))
				{
					Grid g = FindDeep(this, key.Substring(0, key.Length - 5)) as Grid;
					if (g != null) { Run(AppletOf(g), g, "SaveGridRows", new object[] { g.State }); return; }
				}
				if (key.EndsWith("$pick"))
				{
					Control box = FindDeep(this, key.Substring(0, key.Length - 5));
					if (box != null) { Run(AppletOf(box), box, Request.Form[key], new object[0]); return; }
				}
			}
			string target = Request.Form["__EVENTTARGET"];
			Control t = string.IsNullOrEmpty(target) ? null : FindDeep(this, target);
			if (t is IMethodControl) Run(AppletOf(t), t, ((IMethodControl)t).Method, new object[0]);
		}

		private void Run(VisualApplet a, Control source, string method, object[] args)
		{
			a.VContext.SourceID = source.UniqueID;
			a.ValidationMessages.Clear();
			foreach (CmdSetValidationMsg v in a.Commands.OfType<CmdSetValidationMsg>().ToList()) a.Commands.Remove(v);
			MethodInfo m = AppletHost.FindMethod(a.GetType(), method, args);
			if (m == null && args.Length > 0) m = AppletHost.FindMethod(a.GetType(), method, args = new object[0]);
			if (m == null) { a.Messages.Add("The applet has no method " + method + "."); return; }
			try { Check((Result)AppletHost.Invoke(a, m, args)); }
			catch (Exception ex) { a.Messages.Add("Error: " + ex.Message); Console.Error.WriteLine(ex); }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (HostedApplet == null) return;
			if (!HostedApplet.Closed) StartContained(); // containers the applet's methods loaded (tabs) start now
			VisualApplet next = new[] { HostedApplet }.Concat(Contained()).FirstOrDefault(a => a.NextUrl != null);
			if (next != null || HostedApplet.Closed)
			{
				string url = next != null ? next.NextUrl : "~/Default.aspx";
				foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained())) a.NextUrl = null;
				Response.Redirect(url, false);
				Context.ApplicationInstance.CompleteRequest();
				return;
			}
			foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained())) { a.CallSaveStateSettings(false); Show(a); }
			HostedApplet.SaveStateValue("Page.Disabled:" + ViewPath, All<WC.WebControl>(this).Where(c => !c.Enabled && c.ID != null).Select(c => c.UniqueID).ToList());
			HostedApplet.SaveStateValue("Page.GridAccess:" + ViewPath, All<Grid>(this).Where(g => g.ID != null).ToDictionary(g => g.UniqueID, g => new[] { g.AddAccessID, g.EditAccessID, g.DeleteAccessID, g.ViewAccessID }));
			foreach (TabPane pane in All<TabPane>(this))
				foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained()))
					if (a.Contents.Contains("tab:" + pane.UniqueID)) pane.Current = (string)a.Contents["tab:" + pane.UniqueID];
			foreach (PageCommand cmd in HostedApplet.Commands.Cast<PageCommand>().Concat(Contained().SelectMany(a => a.Commands.Cast<PageCommand>())).ToList()) cmd.Apply(this);
			foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained()))
				foreach (PageCommand once in a.Commands.OfType<PageCommand>().Where(c => c is CmdSetValidationMsg || c is CmdUpdateRecordSuccess).ToList()) a.Commands.Remove(once);
			string msgs = string.Join("", HostedApplet.Messages.Concat(Contained().SelectMany(a => a.Messages)).Select(m => "<li>" + HttpUtility.HtmlEncode(m) + "</li>"));
			HostedApplet.Messages.Clear();
			foreach (VisualApplet a in Contained()) a.Messages.Clear();
			m_messages = msgs;
		}

		private string m_messages;

		/// <summary>Messages go into the page once its view state is saved, so that the controls keep their places in it.</summary>
		protected override void OnSaveStateComplete(EventArgs e)
		{
			base.OnSaveStateComplete(e);
			if (HostedApplet == null || m_messages == null) return;
			string msgs = m_messages;
			HtmlForm form = All<HtmlForm>(this).FirstOrDefault();
			Control host = (Control)form ?? this;
			if (msgs.Length > 0) m_inserts.Add(() => host.Controls.AddAt(0, new LiteralControl("<ul class=\"messages\">" + msgs + "</ul>")));
			if (!string.IsNullOrEmpty(HeaderTitle)) m_inserts.Add(() => host.Controls.AddAt(0, new LiteralControl("<h2>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h2>")));
			if (ReadOnlyView()) foreach (Control c in Descendants(this).Where(c => IsBoundField(c) && AppletOf(c) == HostedApplet).ToList()) ((WC.WebControl)c).Enabled = false;
			foreach (var v in m_validation) HostedApplet.ValidationMessages[v.Key] = v.Value;
			foreach (VisualApplet a in new[] { HostedApplet }.Concat(Contained()))
				foreach (DictionaryEntry de in a.ValidationMessages)
				{
					Control c = FindDeep(this, (string)de.Key);
					string text = " <span class=\"validation\">" + HttpUtility.HtmlEncode(Converter.CastToString(de.Value)) + "</span>";
					if (c != null && c.Parent != null)
						m_inserts.Add(() => c.Parent.Controls.AddAt(c.Parent.Controls.IndexOf(c) + 1, new LiteralControl(text)));
				}
		}

		/// <summary>Messages and validation texts join the page after its view state is saved, so the next postback finds the same controls.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			foreach (Action insert in m_inserts) insert();
			base.Render(writer);
		}

		/// <summary>Shows the applet's control values and bound component values in its controls.</summary>
		private void Show(VisualApplet a)
		{
			foreach (Control c in Descendants(this).ToList())
			{
				if (c.ID == null || AppletOf(c) != a) continue;
				IBoundControl b = c as IBoundControl;
				object value = a.VContext.ControlValues.Contains(c.UniqueID) ? a.VContext.ControlValues[c.UniqueID] : null;
				bool set = a.WasSet(c.UniqueID);
				if (b != null && !string.IsNullOrEmpty(b.Bind) && !set && !(a is Welririx.Search.SearchApplet))
				{
					object v;
					if (PathBinder.TryGetPath(a.CompList, b.Bind, out v)) { value = v is string && ((string)v).Trim().Length == 0 ? "" : v; a.VContext.ControlValues[c.UniqueID] = c is CheckBox ? (object)Converter.ToBoolean(v) : Converter.CastToString(value); }
				}
				if (c is Grid)
				{
					Grid g = (Grid)c;
					GridState s = value as GridState;
					if (s == null && !string.IsNullOrEmpty(g.Bind))
					{
						object coll;
						if (PathBinder.TryGetPath(a.CompList, g.Bind, out coll) && coll is IEnumerable)
						{
							s = new GridState(g.ID) { Grid = g, KeyColumn = g.KeyColumn, CanAdd = g.State.CanAdd, CanEdit = g.State.CanEdit, CanDelete = g.State.CanDelete };
							s.AddData(PathBinder.ToTable((IEnumerable)coll, g.AllColumns));
							s.Source = () => { object o; PathBinder.TryGetPath(a.CompList, g.Bind, out o); return PathBinder.ToTable((IEnumerable)o, g.AllColumns); };
						}
					}
					if (s == null) s = g.State;
					s.ID = g.ID;
					s.Grid = g;
					g.State = s;
					a.VContext.ControlValues[c.UniqueID] = s;
				}
				else if (value != null)
				{
					if (c is CheckBox) ((CheckBox)c).Checked = Converter.ToBoolean(value);
					else if (c is SearchRange && value is string[]) { ((SearchRange)c).From = ((string[])value)[0]; ((SearchRange)c).To = ((string[])value)[1]; }
					else if (c is ITextControl && !(value is GridState)) ((ITextControl)c).Text = Converter.CastToString(value);
				}
			}
			a.ClearSet();
		}
	}

	public class InfoViewerPage : Page {}

	/// <summary>The page that shows an applet whose view is a user control (Host.axd?aid=instance).</summary>
	public class HostPage : Page
	{
		private VisualApplet m_applet;
		protected override string ViewPath { get { return m_applet == null ? "" : m_applet.ViewPage; } }

		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			m_applet = AppletHost.Get(Request["aid"]);
			HtmlForm form = AddForm(m_applet == null ? "Welririx" : m_applet.Title ?? m_applet.DefaultTitle);
			if (m_applet != null && m_applet.ViewPage != null) form.Controls.Add(LoadNamed(form, m_applet.ViewPage));
		}
	}
}

namespace Welririx.UI.Web
{
	/// <summary>Agency page extensions (plug-in user controls); the stand-in has none.</summary>
	public class AgencyPageExtensionColl : List<string> {}

	public static class ServerControlUtils
	{
		public static Result AddPageExtensionCollection(AgencyPageExtensionColl extensions, string page, System.Web.UI.Control container)
		{
			if (extensions != null) foreach (string url in extensions) container.Controls.Add(container.Page.LoadControl(url));
			return Result.Success;
		}
	}
}

namespace Welririx.UI.Web
{
	/// <summary>
	/// Starts an applet from a link: Applet.axd?moniker=Full.Name&amp;args=a,b (numbers, true/false, text; "[1;2]" is a
	/// list of numbers), then shows the view it opened.
	/// </summary>
	public class AppletStartHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		public bool IsReusable { get { return true; } }

		public static object[] ParseArgs(string args)
		{
			if (string.IsNullOrEmpty(args)) return new object[0];
			return args.Split(',').Select(ParseArg).ToArray();
		}

		private static object ParseArg(string a)
		{
			int i;
			bool b;
			if (a.StartsWith("[") && a.EndsWith("]")) return new ArrayList(a.Trim('[', ']').Split(';').Where(x => x.Length > 0).Select(ParseArg).ToList());
			if (int.TryParse(a, out i)) return i;
			if (bool.TryParse(a, out b)) return b;
			return a;
		}

		public void ProcessRequest(HttpContext context)
		{
			VisualApplet applet = AppletHost.Create(context.Request["moniker"], null);
			Result r;
			try { r = AppletHost.Start(applet, ComponentArgs.ForInitView(applet.GetType(), ParseArgs(context.Request["args"]))); }
			catch (Exception e) { r = new Result(1004, ResultSeverity.Error, e.Message); }
			if (!r.IsSuccess && !string.IsNullOrEmpty(r.Message)) applet.Messages.Add(r.Message);
			string url = applet.NextUrl ?? applet.ViewUrl;
			applet.NextUrl = null;
			if (url == null)
			{
				context.Response.Write("<html><body><p>" + HttpUtility.HtmlEncode(applet.AppletMoniker) + " opened no view. " + HttpUtility.HtmlEncode(string.Join(" ", applet.Messages)) + "</p><a href=\"Default.aspx\">Start page</a></body></html>");
				return;
			}
			context.Response.Redirect(url, false);
		}
	}

	/// <summary>The plain page of an applet of another module: its moniker and arguments, and a value to hand back.</summary>
	public class HostAppletPage : Welririx.UI.Web.Controls.Page
	{

		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			HostApplet a = AppletHost.Get(Request["aid"]) as HostApplet;
			HtmlForm form = AddForm("Host applet");
			if (a == null) return;
			form.Controls.Add(new LiteralControl("<h2>Applet of another module</h2><p>Moniker: <span id=\"moniker\">" + HttpUtility.HtmlEncode(a.AppletMoniker)
				+ "</span></p><p>Arguments: <span id=\"args\">" + HttpUtility.HtmlEncode(string.Join(", ", (a.Arguments ?? new object[0]).Select(x => x is ICollection && !(x is string) ? "[" + string.Join(";", ((ICollection)x).Cast<object>()) + "]" : Converter.CastToString(x)))) + "</span></p>"));
			form.Controls.Add(new LiteralControl("<p>Value to return: "));
			form.Controls.Add(new System.Web.UI.WebControls.TextBox { ID = "ebValue" });
			form.Controls.Add(new LiteralControl("</p>"));
			form.Controls.Add(new Welririx.UI.Web.Controls.Button { ID = "btnReturn", Text = "Return", Method = "ReturnValue" });
			form.Controls.Add(new Welririx.UI.Web.Controls.Button { ID = "btnReturnValues", Text = "Return values", Method = "ReturnValues" });
			form.Controls.Add(new Welririx.UI.Web.Controls.Button { ID = "btnCancel", Text = "Cancel", Method = "Cancel" });
		}

		protected override string ViewPath { get { return "~/HostApplet.axd"; } }
	}
}
