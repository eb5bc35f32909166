// Stand-in for the Welririx platform: the web controls, the grid state and the page commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A control whose value is shown from, and posted into, a component path.</summary>
	public interface IBoundControl
	{
		string Bind { get; }
		object BoundValue { get; set; }
	}

	/// <summary>A control that runs an applet method by name when it is clicked.</summary>
	public interface IMethodControl
	{
		string Method { get; }
	}

	public class EditBox : WC.TextBox, IBoundControl
	{
		public string Bind { get; set; }
		public string Label { get; set; }
		public bool Required { get; set; }
		public string Method { get; set; }
		public DataType DataType { get; set; }
		public object BoundValue { get { return Text; } set { Text = Converter.CastToString(value); } }
		protected override void Render(HtmlTextWriter w)
		{
			if (!string.IsNullOrEmpty(Label)) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Label) + "</label> ");
			base.Render(w);
			if (!string.IsNullOrEmpty(Method))
				w.Write(" <button type=\"submit\" name=\"" + UniqueID + "$pick\" value=\"" + Method + "\"" + (Enabled ? "" : " disabled") + ">...</button>");
		}
	}

	public enum DataType { String, Int, Decimal, DateTime, Bool }

	public class HTMLComments : EditBox
	{
		public HTMLComments() { TextMode = WC.TextBoxMode.MultiLine; }
		/// <summary>No indent inside the text area: it would become part of the posted text.</summary>
		protected override void Render(HtmlTextWriter w) { int i = w.Indent; w.Indent = 0; base.Render(w); w.Indent = i; }
	}

	public class CheckBox : WC.CheckBox, IBoundControl
	{
		public string Bind { get; set; }
		public object BoundValue { get { return Checked; } set { Checked = Converter.ToBoolean(value); } }
	}

	public class Label : WC.Label, IBoundControl
	{
		public bool IsVisible { get { return Visible; } set { Visible = value; } }
		public string Bind { get; set; }
		public object BoundValue { get { return Text; } set { Text = Converter.CastToString(value); } }
	}

	public class TextTemplate : Label {}

	public class Button : WC.Button, IMethodControl
	{
		public string Method { get; set; }
		/// <summary>The arguments the method is called with (none when not set).</summary>
		public object[] Arguments { get; set; }
		public Button() { UseSubmitBehavior = true; }
	}

	public class TextButton : Button {}

	public class MenuCommand : Button
	{
		public MenuCommand() {}
		public MenuCommand(string text, string method) { Text = text; Method = method; }
	}

	public class MenuCommandCollection : List<MenuCommand> {}

	[ParseChildren(false), PersistChildren(true)]
	public class GroupBox : WC.Panel
	{
		public string Text { get { return GroupingText; } set { GroupingText = value; } }
	}

	[ParseChildren(false), PersistChildren(true)]
	public class NavigationBar : WC.Panel {}

	public class SearchGridLayout : WC.PlaceHolder {}
	public class MapDrawer : WC.PlaceHolder {}
	public class AssetControl : WC.PlaceHolder {}

	public class AttachmentsCtl : WC.Panel
	{
		public bool CanAdd { get; set; }
		public bool CanDelete { get; set; }
		public int ViewAccessId { get; set; }
		public int AddAccessId { get; set; }
		public int DeleteAccessId { get; set; }
	}

	/// <summary>A from-to pair of boxes for one path of a search.</summary>
	public class SearchRange : WC.WebControl, IPostBackDataHandler
	{
		public string Bind { get; set; }
		public string Label { get; set; }
		public string From { get; set; }
		public string To { get; set; }
		public DataType DataType { get; set; }

		protected override void OnInit(EventArgs e) { base.OnInit(e); Page.RegisterRequiresPostBack(this); }
		public bool LoadPostData(string key, System.Collections.Specialized.NameValueCollection values)
		{
			From = values[UniqueID + "$from"];
			To = values[UniqueID + "$to"];
			return false;
		}
		public void RaisePostDataChangedEvent() {}
		protected override void Render(HtmlTextWriter w)
		{
			w.Write(HttpUtility.HtmlEncode(Label ?? "") + " <input name=\"" + UniqueID + "$from\" value=\"" + HttpUtility.HtmlAttributeEncode(From ?? "") + "\"/> - <input name=\""
				+ UniqueID + "$to\" value=\"" + HttpUtility.HtmlAttributeEncode(To ?? "") + "\"/>");
		}
	}

	/// <summary>Hosts a user control, or the view of a contained applet named by AppletMoniker.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class UserControlContainer : WC.PlaceHolder
	{
		public string AppletMoniker { get; set; }
		public string AppletId { get; set; }
		public string Src { get; set; }
	}

	/// <summary>Tabs: a header button per visible tab page (clicking runs the page's Method while the page has no content); only the current tab is shown.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class TabPane : WC.Panel
	{
		public string Method { get; set; }
		/// <summary>The ID of the tab shown.</summary>
		public string Current { get; set; }

		public IEnumerable<TabPage> Pages { get { return Controls.OfType<TabPage>(); } }

		protected override void Render(HtmlTextWriter w)
		{
			List<TabPage> pages = Pages.Where(p => p.Visible).ToList();
			TabPage cur = pages.FirstOrDefault(p => p.ID == Current) ?? pages.FirstOrDefault();
			w.Write("<div class=\"tabpane\" id=\"" + ClientID + "\"><div class=\"tabs\">");
			foreach (TabPage p in pages)
				w.Write("<button type=\"submit\" name=\"" + UniqueID + "$tab\" value=\"" + p.ID + "\"" + (p == cur ? " class=\"current\"" : "") + ">" + HttpUtility.HtmlEncode(p.Text ?? p.ID) + "</button> ");
			w.Write("</div>");
			if (cur != null) cur.RenderControl(w);
			w.Write("</div>");
		}
	}

	/// <summary>One tab: its content is loaded when the tab is shown (the applet's Method runs) or by LoadContent.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class TabPage : WC.Panel
	{
		public string Text { get; set; }
		public string Moniker { get; set; }
		public string Method { get; set; }
		public string AppletId { get; set; }
		public string Content { get; set; }

		public Result LoadContent(string url)
		{
			Welririx.UI.Web.VisualApplet a = Welririx.UI.Web.AppletHost.Get(AppletId);
			if (a != null) a.Contents[UniqueID] = url;
			Load(url);
			if (a != null) Welririx.UI.Web.Controls.Page.Register(a, this);
			return Result.Success;
		}

		internal void Load(string url)
		{
			if (Content == url && Controls.Count > 0) return;
			Controls.Clear();
			Control uc = Page.LoadControl(url);
			uc.ID = ID + "_content";
			Controls.Add(uc);
			Content = url;
		}
	}

	public class GridColumn : Control
	{
		public GridColumn() {}
		public GridColumn(string id, string bind) { ID = id; Bind = bind; }
		public GridColumn(string id, string header, string bind) { ID = id; HeaderText = header; Bind = bind; }
		public DataType DataType { get; set; }
		public int DecimalPlaces { get; set; }
		public string Moniker { get; set; }
		public string SourceMoniker { get; set; }
		public string SourceMode { get; set; }
		public string ZoomColumn { get; set; }
		public string Bind { get; set; }
		public string HeaderText { get; set; }
		public string Caption { get { return HeaderText; } set { HeaderText = value; } }
		public bool HideAlways { get; set; }
		public bool Hidden { get; set; }
		/// <summary>Moniker of the applet opened, with the row's key, when the cell is clicked.</summary>
		public string Zoom { get; set; }
		public string Method { get; set; }
		public bool Editable { get; set; }
		protected override void Render(HtmlTextWriter w) {}
	}

	/// <summary>A grid: renders its state's rows with selection, zoom and, when editable, row editing.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class Grid : WC.WebControl, IPostBackDataHandler
	{
		private List<GridColumn> m_added = new List<GridColumn>();
		public string KeyColumn { get; set; }
		public string Bind { get; set; }
		/// <summary>The applet method run when a row is picked with its select button.</summary>
		public string SelectMethod { get; set; }
		public bool Editable { get; set; }
		public bool MultiSelect { get; set; } = true;
		/// <summary>Access IDs of the grid's commands; the page keeps them with the applet's state from one request to the next.</summary>
		public int AddAccessID { get; set; }
		public int EditAccessID { get; set; }
		public int DeleteAccessID { get; set; }
		public int ViewAccessID { get; set; }
		public bool CanEdit { get { return State.CanEdit; } set { State.CanEdit = value; } }
		/// <summary>Applet methods of the grid's add and delete commands and of a row's edit command (given the row key).</summary>
		public string AddMethod { get; set; }
		public string EditMethod { get; set; }
		public string DeleteMethod { get; set; }
		public string SortColumn { get; set; }
		public bool UseBindForId { get; set; }
		public bool CanAdd { get { return State.CanAdd; } set { State.CanAdd = value; } }
		public bool CanDelete { get { return State.CanDelete; } set { State.CanDelete = value; } }
		public GridColumnList Columns { get; private set; }
		/// <summary>The state shown, shared with the applet's control values.</summary>
		public GridState State { get; set; }
		internal System.Collections.Specialized.NameValueCollection Posted { get; private set; }

		public Grid() { Columns = new GridColumnList(this); State = new GridState(null); }

		public List<GridColumn> AllColumns
		{
			get { return Controls.OfType<GridColumn>().Concat(m_added).Where(c => !Columns.Cleared || m_added.Contains(c)).ToList(); }
		}
		internal void AddColumn(GridColumn c) { m_added.Add(c); }

		public Result AddData(DataTable table) { State.Grid = this; return State.AddData(table); }
		public Result AddData(DataTablePager pager) { State.Grid = this; return State.AddData(pager); }

		protected override void OnInit(EventArgs e) { base.OnInit(e); Page.RegisterRequiresPostBack(this); }
		public bool LoadPostData(string key, System.Collections.Specialized.NameValueCollection values) { Posted = values; return false; }
		public void RaisePostDataChangedEvent() {}

		protected override void Render(HtmlTextWriter w)
		{
			GridState s = State;
			if (!Allowed(ViewAccessID)) return;
			bool canAdd = s.CanAdd && Allowed(AddAccessID), canEdit = s.CanEdit && Allowed(EditAccessID) && !string.IsNullOrEmpty(EditMethod), canDelete = s.CanDelete && Allowed(DeleteAccessID);
			List<GridColumn> cols = AllColumns.Where(c => !c.HideAlways && !c.Hidden).ToList();
			w.Write("<table class=\"grid\" id=\"" + ClientID + "\"><tr><th></th>");
			foreach (GridColumn c in cols) w.Write("<th>" + HttpUtility.HtmlEncode(c.HeaderText ?? c.Bind ?? c.ID) + "</th>");
			if (canEdit) w.Write("<th>Edit</th>");
			if (canDelete) w.Write("<th>Delete</th>");
			w.Write("</tr>");
			int r = 0;
			foreach (GridState.GridRow row in s.Rows)
			{
				string k = HttpUtility.HtmlAttributeEncode(Converter.CastToString(row.Key));
				w.Write("<tr><td><input type=\"" + (MultiSelect ? "checkbox" : "radio") + "\" name=\"" + UniqueID + "$sel\" value=\"" + k + "\"" + (row.Selected ? " checked" : "") + "/>"
					+ (string.IsNullOrEmpty(SelectMethod) ? "" : "<button type=\"submit\" name=\"" + UniqueID + "$pickrow\" value=\"" + k + "\">select</button>") + "</td>");
				foreach (GridColumn c in cols)
				{
					GridState.GridCell cell = row.Cells.GetByInternalColumnID(c.ID ?? c.Bind);
					string v = HttpUtility.HtmlEncode(cell == null ? "" : Converter.CastToString(cell.Value));
					if (Editable && (c.Editable || c.Bind != null))
						w.Write("<td><input name=\"" + UniqueID + "$r" + r + "$" + (c.ID ?? c.Bind) + "\" value=\"" + v + "\"/></td>");
					else if (!string.IsNullOrEmpty(c.Zoom) || !string.IsNullOrEmpty(c.Method))
						w.Write("<td><button type=\"submit\" name=\"" + UniqueID + "$zoom$" + (c.ID ?? c.Bind) + "\" value=\"" + k + "\">" + (v.Length == 0 ? "&gt;" : v) + "</button></td>");
					else w.Write("<td>" + v.Replace("&lt;br&gt;", "<br>") + "</td>");
				}
				if (canEdit) w.Write("<td><button type=\"submit\" name=\"" + UniqueID + "$edit\" value=\"" + k + "\">Edit</button></td>");
				if (canDelete) w.Write("<td><input type=\"checkbox\" name=\"" + UniqueID + "$del\" value=\"" + k + "\"/></td>");
				w.Write("</tr>");
				r++;
			}
			if (Editable && canAdd)
			{
				w.Write("<tr class=\"newrow\"><td>new</td>");
				foreach (GridColumn c in cols) w.Write("<td><input name=\"" + UniqueID + "$new$" + (c.ID ?? c.Bind) + "\"/></td>");
				w.Write("</tr>");
			}
			w.Write("</table>");
			if (Editable) w.Write("<button type=\"submit\" name=\"" + UniqueID + "$save\" value=\"save\">Save</button>");
			if (canAdd && !string.IsNullOrEmpty(AddMethod)) w.Write("<button type=\"submit\" name=\"" + UniqueID + "$cmd\" value=\"add\">Add</button> ");
			if (s.CanDelete && string.IsNullOrEmpty(DeleteMethod) && !string.IsNullOrEmpty(Bind)) w.Write("<button type=\"submit\" name=\"" + UniqueID + "$delete\" value=\"1\">Delete</button>");
			if (canDelete && !string.IsNullOrEmpty(DeleteMethod)) w.Write("<button type=\"submit\" name=\"" + UniqueID + "$cmd\" value=\"delete\">Delete</button>");
		}

		/// <summary>The method of a command the grid offers ("add", "delete", "edit"), or null.</summary>
		public string CommandMethod(string command)
		{
			if (!Visible || !Allowed(ViewAccessID)) return null;
			switch (command)
			{
				case "add": return State.CanAdd && Allowed(AddAccessID) ? AddMethod : null;
				case "edit": return State.CanEdit && Allowed(EditAccessID) ? EditMethod : null;
				case "delete": return State.CanDelete && Allowed(DeleteAccessID) ? DeleteMethod : null;
			}
			return null;
		}

		/// <summary>An access ID of 0 allows, -1 denies; another ID allows when the user has the right of its access path.</summary>
		public static bool Allowed(int accessId)
		{
			if (accessId == 0) return true;
			string path = accessId > 0 ? Store.AccessPath(accessId) : null;
			return path != null && Welririx.Core.AccessControl.AccessUser.Current.HaveAccRight(path);
		}
	}

	public class GridColumnList : IEnumerable
	{
		private Grid m_grid;
		internal bool Cleared;
		public GridColumnList(Grid grid) { m_grid = grid; }
		public void Add(GridColumn c) { m_grid.AddColumn(c); }
		public void Clear() { Cleared = true; }
		public int Count { get { return m_grid.AllColumns.Count; } }
		public IEnumerator GetEnumerator() { return m_grid.AllColumns.GetEnumerator(); }
	}

	/// <summary>The rows and columns of a grid, the selection and the edits posted back.</summary>
	public class GridState
	{
		private List<GridRow> m_rows = new List<GridRow>();

		public GridState(string id) { ID = id; Columns = new ColumnCollection(); DeletedKeys = new ArrayList(); }

		public string ID { get; set; }
		public string ClientID { get { return ID; } }
		public string KeyColumn { get; set; }
		public Grid Grid { get; set; }
		public bool CanAdd { get; set; }
		public bool CanDelete { get; set; }
		public bool CanEdit { get; set; }
		public int ViewAccessID { get; set; }
		public ColumnCollection Columns { get; private set; }
		public List<GridRow> Rows { get { return m_rows; } }
		public GridRowCollection SelectedRows { get { return new GridRowCollection(m_rows.Where(r => r.Selected)); } }
		public GridRowCollection AddedRows { get; set; } = new GridRowCollection(new GridRow[0]);
		public GridRowCollection UpdatedRows { get; set; } = new GridRowCollection(new GridRow[0]);
		public ArrayList DeletedKeys { get; set; }
		public object[] SelectedKeys { get { return m_rows.Where(r => r.Selected).Select(r => r.Key).ToArray(); } }
		public object SelectedKey { get { GridRow r = m_rows.FirstOrDefault(x => x.Selected); return r == null ? null : r.Key; } }
		public GridCommandState GridCommand { get; } = new GridCommandState();
		/// <summary>Reloads the rows; set by whoever filled the grid from a source.</summary>
		public Func<DataTable> Source { get; set; }

		public Result AddData(DataTable table) { return AddData(table, false); }
		public Result AddData(DataTablePager pager) { return AddData(pager.Table, false); }
		public Result AddData(DataTablePager pager, bool append) { return AddData(pager.Table, append); }

		public Result AddData(DataTable table, bool append)
		{
			Source = null;
			if (!append) m_rows.Clear();
			if (Grid != null)
				foreach (GridColumn c in Grid.AllColumns)
					Columns.Ensure(c.ID ?? c.Bind, c.Bind);
			foreach (DataColumn dc in table.Columns) Columns.Ensure(dc.ColumnName, dc.ColumnName);
			string keyCol = KeyColumn ?? (Grid != null ? Grid.KeyColumn : null);
			foreach (DataRow dr in table.Rows)
			{
				GridRow row = new GridRow(this);
				foreach (Column c in Columns)
				{
					object v = table.Columns.Contains(c.Bind ?? "") ? dr[c.Bind] : table.Columns.Contains(c.ID ?? "") ? dr[c.ID] : null;
					row.Cells.Add(new GridCell(c, v is DBNull ? null : v));
				}
				GridCell kc = keyCol == null ? null : row.Cells.GetByInternalColumnID(keyCol);
				object key = keyCol != null && table.Columns.Contains(keyCol) ? dr[keyCol] : kc != null ? kc.Value : dr[0];
				row.Key = key is DBNull ? null : key;
				m_rows.Add(row);
			}
			return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		public void AddRow(object key, string[] columns, object[] values)
		{
			GridRow row = new GridRow(this) { Key = key };
			for (int i = 0; i < columns.Length; i++) row.Cells.Add(new GridCell(Columns.Ensure(columns[i], columns[i]), values[i]));
			m_rows.Add(row);
		}

		public Result Refresh(bool reload)
		{
			if (reload && Source != null)
			{
				Func<DataTable> src = Source;
				object[] selected = SelectedKeys;
				AddData(src(), false);
				Source = src;
				foreach (object k in selected) SelectRow(k);
			}
			AddedRows = new GridRowCollection(new GridRow[0]);
			UpdatedRows = new GridRowCollection(new GridRow[0]);
			DeletedKeys = new ArrayList();
			return Result.Success;
		}

		public Result ClearSelections() { foreach (GridRow r in m_rows) r.Selected = false; return Result.Success; }
		public void SelectRow(object key) { foreach (GridRow r in m_rows) if (Equals(Converter.CastToString(r.Key), Converter.CastToString(key))) r.Selected = true; }
		public void RemoveRows(IEnumerable keys) { foreach (object k in keys) m_rows.RemoveAll(r => Converter.CastToString(r.Key) == Converter.CastToString(k)); }

		public Result SetCellValue(string rowKey, Column column, object value)
		{
			GridRow row = rowKey == "_EDITOR_RECORD_" ? SelectedRows.Cast<GridRow>().FirstOrDefault() : m_rows.FirstOrDefault(r => Converter.CastToString(r.Key) == rowKey);
			if (row == null || column == null) return Result.NoDataFound;
			GridCell cell = row.Cells.GetByInternalColumnID(column.ID);
			if (cell == null) row.Cells.Add(cell = new GridCell(column, null));
			cell.Value = value;
			row.Dirty = true;
			return Result.Success;
		}

		public class GridCommandState { public bool PostData { get; set; } }

		public class Column
		{
			public Column(string id, string bind) { ID = id; Bind = bind; }
			public string ID { get; set; }
			public string Bind { get; set; }
		}

		public class ColumnCollection : IEnumerable
		{
			private List<Column> m_cols = new List<Column>();
			public int Count { get { return m_cols.Count; } }
			public Column this[int i] { get { return m_cols[i]; } }
			public Column this[string id] { get { return m_cols.FirstOrDefault(c => c.ID == id) ?? m_cols.FirstOrDefault(c => c.Bind == id) ?? m_cols.FirstOrDefault(c => c.Bind != null && c.Bind.EndsWith("." + id)); } }
			public Column Ensure(string id, string bind)
			{
				Column c = this[id];
				if (c == null) m_cols.Add(c = new Column(id, bind));
				return c;
			}
			public IEnumerator GetEnumerator() { return m_cols.GetEnumerator(); }
		}

		public class GridRow
		{
			public GridRow(GridState state) { State = state; Cells = new GridCellCollection(); }
			public GridState State { get; private set; }
			public object Key { get; set; }
			public bool Selected { get; set; }
			/// <summary>A cell was set by the applet since the row was last stored (the row counts as edited).</summary>
			public bool Dirty { get; set; }
			public GridCellCollection Cells { get; private set; }
		}

		public class GridRowCollection : IEnumerable
		{
			private List<GridRow> m_rows;
			public GridRowCollection(IEnumerable<GridRow> rows) { m_rows = rows.ToList(); }
			public int Count { get { return m_rows.Count; } }
			public GridRow this[int i] { get { return m_rows[i]; } }
			public IEnumerator GetEnumerator() { return m_rows.GetEnumerator(); }
		}

		public class GridCell
		{
			public GridCell(Column column, object value) { Column = column; Value = value; }
			public Column Column { get; private set; }
			public object Value { get; set; }
		}

		public class GridCellCollection : IEnumerable
		{
			private List<GridCell> m_cells = new List<GridCell>();
			public int Count { get { return m_cells.Count; } }
			public GridCell this[int i] { get { return m_cells[i]; } }
			public GridCell this[string id] { get { return GetByInternalColumnID(id); } }
			public void Add(GridCell c) { m_cells.Add(c); }
			public GridCell GetByInternalColumnID(string id) { return m_cells.FirstOrDefault(c => c.Column.ID == id) ?? GetByBind(id); }
			/// <summary>The cell of the bind path, of the column ID, or of the path below the row's component ("ResultAction" for "InspectionResult.ResultAction").</summary>
			public GridCell GetByBind(string bind) { return m_cells.FirstOrDefault(c => c.Column.Bind == bind) ?? m_cells.FirstOrDefault(c => c.Column.ID == bind) ?? m_cells.FirstOrDefault(c => c.Column.Bind != null && c.Column.Bind.EndsWith("." + bind)); }
			public IEnumerator GetEnumerator() { return m_cells.GetEnumerator(); }
		}
	}

	#region Page commands
	/// <summary>A change the applet asks the page to make to its controls when it is shown.</summary>
	public abstract class PageCommand
	{
		public abstract void Apply(Page page);
	}

	public class CmdSetControlAttribute : PageCommand
	{
		public CmdSetControlAttribute(string control, string attribute, object value) { Control = control; Attribute = attribute; Value = value; }
		public string Control { get; private set; }
		public string Attribute { get; private set; }
		public object Value { get; private set; }

		public override void Apply(Page page)
		{
			System.Web.UI.Control c = page.FindByName(Control);
			if (c == null) return;
			bool b = Converter.ToBoolean(Value);
			switch (Attribute)
			{
				case "Visible": c.Visible = b; break;
				case "Enabled": if (c is WC.WebControl) ((WC.WebControl)c).Enabled = b; break;
				case "Disabled": if (c is WC.WebControl) ((WC.WebControl)c).Enabled = !b; break;
				case "ReadOnly": if (c is WC.TextBox) ((WC.TextBox)c).ReadOnly = b; break;
				case "Required": if (c is EditBox) ((EditBox)c).Required = b; break;
				case "CanAdd": if (c is Grid) ((Grid)c).CanAdd = b; else if (c is AttachmentsCtl) ((AttachmentsCtl)c).CanAdd = b; break;
				case "CanDelete": if (c is Grid) ((Grid)c).CanDelete = b; else if (c is AttachmentsCtl) ((AttachmentsCtl)c).CanDelete = b; break;
				case "Text": if (c is ITextControl) ((ITextControl)c).Text = Converter.CastToString(Value); break;
			}
		}
	}

	public class CmdShowTab : PageCommand
	{
		public CmdShowTab(string pane, string tab, bool show) { Pane = pane; Tab = tab; Show = show; }
		public string Pane { get; private set; }
		public string Tab { get; private set; }
		public bool Show { get; private set; }
		public override void Apply(Page page)
		{
			System.Web.UI.Control c = page.FindByName(Tab);
			if (c != null) c.Visible = Show;
		}
	}

	public class CmdSetInternalButtonDisabled : PageCommand
	{
		public CmdSetInternalButtonDisabled(string bar, string button, bool disabled) { Bar = bar; ButtonID = button; Disabled = disabled; }
		public CmdSetInternalButtonDisabled(string button, bool disabled) : this(null, button, disabled) {}
		public string Bar { get; private set; }
		public string ButtonID { get; private set; }
		public bool Disabled { get; private set; }
		public override void Apply(Page page)
		{
			System.Web.UI.Control bar = Bar == null ? page : page.FindByName(Bar);
			WC.WebControl b = (bar == null ? null : Page.FindDeep(bar, ButtonID)) as WC.WebControl;
			if (b != null) b.Enabled = !Disabled;
		}
	}

	public class CmdSetValidationMsg : PageCommand
	{
		public CmdSetValidationMsg(string control, string message) { Control = control; Message = message; }
		public string Control { get; private set; }
		public string Message { get; private set; }
		public override void Apply(Page page) { page.ShowValidation(Control, Message); }
	}

	public class CmdShowMessageBox : PageCommand
	{
		public enum MessageBoxType { Information, Exclamation, Error, ModalErrorMessageStop, STYLE, STYLE_INFORMATION }
		public override void Apply(Page page) {}
	}

	public class CmdSwapView : PageCommand
	{
		public CmdSwapView(string container, string url) { Container = container; Url = url; }
		public string Container { get; private set; }
		public string Url { get; private set; }
		public override void Apply(Page page) {}
	}

	public class CmdInvokeMethod : PageCommand
	{
		public CmdInvokeMethod(string method) { Method = method; }
		public CmdInvokeMethod(string method, params object[] args) { Method = method; }
		public string Method { get; private set; }
		public override void Apply(Page page) {}
	}

	public class CmdUpdateRecordSuccess : PageCommand
	{
		public CmdUpdateRecordSuccess() {}
		public CmdUpdateRecordSuccess(params object[] args) {}
		/// <summary>The record is saved: the info viewer ends its edit mode.</summary>
		public override void Apply(Page page) { InfoViewerApplet v = page.HostedApplet as InfoViewerApplet; if (v != null) v.Editing = false; }
	}

	public class CmdSetActionButtonCommandsVisibility : PageCommand
	{
		public CmdSetActionButtonCommandsVisibility(params object[] args) { Args = args ?? new object[0]; }
		/// <summary>(action button, ?, menu command, visible).</summary>
		public object[] Args { get; private set; }
		public override void Apply(Page page)
		{
			System.Web.UI.Control bar = Args.Length < 4 ? null : page.FindByName(Converter.CastToString(Args[0]));
			System.Web.UI.Control c = bar == null ? null : Page.FindDeep(bar, Converter.CastToString(Args[2]));
			if (c != null) c.Visible = Converter.ToBoolean(Args[3]);
		}
	}
	#endregion

	public class BusObjPageItem
	{
		public BusObjPageItem(string page, string moniker, string compId) { PageName = page; ComponentMoniker = moniker; CompListID = compId; }
		public string PageName { get; private set; }
		public string ComponentMoniker { get; private set; }
		public string CompListID { get; private set; }
	}

	public class BusObjPageCollection : List<BusObjPageItem> {}
}
