// Stand-in for the Welririx platform: the search, info-viewer and schedule applet bases, and the calendar and to-do interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>An applet that shows one component and its tabs; next and previous move through the caller's grid rows.</summary>
	public abstract class InfoViewerApplet : ChildVisualApplet
	{
		private const string m_KEYS = "InfoViewer.Keys";
		private const string m_COMP = "InfoViewer.Comp";
		private const string m_EDITING = "InfoViewer.Editing";

		/// <summary>Remembers the key shown and the keys of the caller's grid (the grid the zoom came from).</summary>
		public virtual Result InitInfoViewer(object key, string componentName)
		{
			SaveStateValue(m_COMP, componentName);
			SaveStateValue("InfoViewer.Key", key);
			if (GetStateValue(m_KEYS) == null)
			{
				GridState gs = Parent == null || VContext.SourceID == null ? null : Parent.GetControlValue(VContext.SourceID) as GridState;
				SaveStateValue(m_KEYS, gs == null ? new ArrayList { key } : new ArrayList(gs.Rows.Select(r => r.Key).ToList()));
			}
			return Result.Success;
		}

		private object Step(int by)
		{
			object cur = GetStateValue("InfoViewer.Key") ?? GetStateValue("InfoViewerInitVal");
			if (GetStateValue(m_KEYS) == null && Parent != null)
			{
				// a viewer that keeps its own start values: the caller's grid is the one that holds the key
				GridState gs = Parent.VContext.ControlValues.Values.OfType<GridState>().FirstOrDefault(g => g.Rows.Any(r => Converter.CastToString(r.Key) == Converter.CastToString(cur)));
				if (gs != null) SaveStateValue(m_KEYS, new ArrayList(gs.Rows.Select(r => r.Key).ToList()));
			}
			ArrayList keys = (ArrayList)GetStateValue(m_KEYS) ?? new ArrayList();
			int i = keys.Cast<object>().ToList().FindIndex(k => Converter.CastToString(k) == Converter.CastToString(cur));
			int n = i + by;
			return n < 0 || n >= keys.Count ? null : keys[n];
		}

		/// <summary>The Next button: the next key of the caller's grid.</summary>
		public Result InfoNext() { object k = Step(1); return k == null ? OpenMessageBox("This is the last record.") : InfoNextButtonClicked(k, false); }
		public Result InfoPrevious() { object k = Step(-1); return k == null ? OpenMessageBox("This is the first record.") : InfoPreviousButtonClicked(k, false); }
		public Result InfoEdit() { return InfoEditButtonClicked(VContext.SourceID); }

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return Show(val); }
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return Show(val); }
		public virtual Result InfoEditButtonClicked(string editID) { Editing = true; return Result.Success; }
		/// <summary>Whether Edit was pressed on the record shown.</summary>
		internal bool Editing { get { return true.Equals(GetStateValue(m_EDITING)); } set { SaveStateValue(m_EDITING, value); } }
		protected virtual Result InitialLoad(string id) { return Result.Success; }

		/// <summary>Loads the component InitInfoViewer named with the key; the page shows it without running InitialLoad again (the viewer's own handlers set what changes).</summary>
		private Result Show(object key)
		{
			SaveStateValue("InfoViewer.Key", key);
			Editing = false;
			Welririx.Core.Business.ComponentBase comp = CompList.GetByID((string)GetStateValue(m_COMP) ?? "") as Welririx.Core.Business.ComponentBase;
			if (comp != null && !(key is string))
			{
				comp.PrimaryKey = key;
				comp.LoadByKey();
			}
			UpdateGridStates();
			return Result.Success;
		}
	}

}

namespace Welririx.Search
{
	/// <summary>A search: criteria controls bound to paths build the where-operatives, the matches fill the grid.</summary>
	public abstract class SearchApplet : ChildVisualApplet
	{
		public const string EditBoxGridName = "EditBoxGridName";
		public const string Family = "CDR.CodeEnforcement";
		private const string m_PRESET = "Search.Preset";
		private const string m_ONOPEN = "Search.OnOpen";

		public virtual Result InitView(bool modal, string page) { return InitView(modal, false, page, null); }
		public virtual Result InitView(bool modal, bool searchOnOpen, string page) { return InitView(modal, searchOnOpen, page, null); }
		public virtual Result InitView(bool modal, string page, DBOperativeCollection wheres) { return InitView(modal, true, page, wheres); }
		public virtual Result InitView(bool modal, bool searchOnOpen, string page, DBOperativeCollection wheres)
		{
			SaveStateValue(m_PRESET, wheres);
			SaveStateValue(m_ONOPEN, searchOnOpen);
			return modal ? OpenModalWindow(page, 800, 600, DefaultTitle) : OpenWindow(page, 800, 600);
		}

		/// <summary>The view's first load: the search's root component (the grid's, blank) joins CompList; a search on open reads the view's check boxes as they are first shown.</summary>
		internal override Result AfterInitialLoad()
		{
			Grid grid = ResultGrid;
			string root = grid == null ? null : RootOf(grid);
			Type t = root == null || CompList.GetByID(root) != null ? null : Store.ComponentType(root);
			if (t != null) CompList.Add(ServerApplication.NewComponent(t, CurrentUser), root);
			if (!true.Equals(GetStateValue(m_ONOPEN))) return Result.Success;
			foreach (Welririx.UI.Web.Controls.CheckBox cb in Welririx.UI.Web.Controls.Page.All<Welririx.UI.Web.Controls.CheckBox>(View))
				if (IsOwnControl(cb) && !VContext.ControlValues.Contains(cb.UniqueID)) VContext.ControlValues[cb.UniqueID] = cb.Checked;
			return PerformSearch();
		}

		private System.Web.UI.Page m_view;

		/// <summary>The page of the search's view: the current page when it holds the search's grid, else the last one that did (a search run from a modal page of the applet).</summary>
		private System.Web.UI.Page View
		{
			get
			{
				System.Web.UI.Page cur = VContext.Page;
				if (cur != null && Welririx.UI.Web.Controls.Page.All<Grid>(cur).Any(g => IsOwnControl(g))) m_view = cur;
				return m_view ?? cur;
			}
		}

		private Grid ResultGrid
		{
			get { return View == null ? null : Welririx.UI.Web.Controls.Page.All<Grid>(View).FirstOrDefault(g => IsOwnControl(g)); }
		}
		/// <summary>The component the search runs over: the root of the grid's column paths.</summary>
		private static string RootOf(Grid grid) { return grid.AllColumns.Select(c => c.Bind).Where(b => !string.IsNullOrEmpty(b)).Select(b => b.Split('.')[0]).FirstOrDefault(); }
		private bool IsOwnControl(System.Web.UI.Control c) { Welririx.UI.Web.Controls.Page p = c.Page as Welririx.UI.Web.Controls.Page; return p == null || p.AppletOf(c) == this; }

		private object Posted(System.Web.UI.Control c, object fallback)
		{
			return VContext.ControlValues.Contains(c.UniqueID) ? VContext.ControlValues[c.UniqueID] : fallback;
		}

		/// <summary>One operative per criterion control with a Bind (empty text ones too, with an empty value).</summary>
		protected DBOperativeCollection CriteriaOperatives()
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			if (View == null) return ops;
			foreach (System.Web.UI.Control c in Welririx.UI.Web.Controls.Page.All<System.Web.UI.Control>(View))
			{
				if (!IsOwnControl(c) || !c.Visible) continue;
				if (c is EditBox && !string.IsNullOrEmpty(((EditBox)c).Bind))
				{
					EditBox eb = (EditBox)c;
					string v = Converter.CastToString(Posted(c, eb.Text)).Trim();
					if (eb.DataType != DataType.String && v.Length == 0) continue;
					ops.Add(new IDOperativeByCommonID(Family, eb.Bind, eb.DataType == DataType.String ? ComparisonOperator.Like : ComparisonOperator.Equal, v));
				}
				else if (c is Welririx.UI.Web.Controls.CheckBox && !string.IsNullOrEmpty(((Welririx.UI.Web.Controls.CheckBox)c).Bind))
				{
					if (Converter.ToBoolean(Posted(c, ((Welririx.UI.Web.Controls.CheckBox)c).Checked)))
						ops.Add(new IDOperativeByCommonID(Family, ((Welririx.UI.Web.Controls.CheckBox)c).Bind, ComparisonOperator.Equal, true));
				}
				else if (c is SearchRange && !string.IsNullOrEmpty(((SearchRange)c).Bind))
				{
					SearchRange sr = (SearchRange)c;
					string[] v = Posted(c, new[] { sr.From, sr.To }) as string[] ?? new string[2];
					bool dates = sr.DataType == DataType.DateTime;
					if (!string.IsNullOrWhiteSpace(v[0])) ops.Add(new IDOperativeByCommonID(Family, sr.Bind, ComparisonOperator.GreaterEqual, dates ? (object)Converter.CastToDateTime(v[0]) : v[0].Trim()));
					if (!string.IsNullOrWhiteSpace(v[1])) ops.Add(new IDOperativeByCommonID(Family, sr.Bind, ComparisonOperator.LessEqual, dates ? (object)Converter.CastToDateTime(v[1]).Date.AddDays(1).AddTicks(-1) : v[1].Trim()));
				}
			}
			return ops;
		}

		public virtual Result PerformSearch() { return PerformSearch(CriteriaOperatives(), false); }

		public Result PerformSearchAddingWhereOps(DBOperativeCollection extra)
		{
			DBOperativeCollection ops = CriteriaOperatives();
			ops.AddRange(extra);
			return PerformSearch(ops, false);
		}

		/// <summary>Runs the query over the grid's root component with the preset and given operatives and loads the grid.</summary>
		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Grid grid = ResultGrid;
			if (grid == null) return Result.NoDataFound;
			DBOperativeCollection all = new DBOperativeCollection();
			all.AddRange(GetStateValue(m_PRESET) as DBOperativeCollection);
			all.AddRange(wheres);
			List<string> cols = grid.AllColumns.Select(c => c.Bind).Where(b => !string.IsNullOrEmpty(b)).ToList();
			DataTablePager pager = new DataTablePager(Store.Select(RootOf(grid), cols, all, null));
			GridState gs = GetControlValue(grid.UniqueID) as GridState ?? grid.State;
			gs.Grid = grid;
			gs.ID = grid.ID;
			SetControlValue(grid.UniqueID, gs);
			VContext.ControlValues[EditBoxGridName] = grid.UniqueID;
			return LoadGridData(pager, gs);
		}

		protected virtual Result LoadGridData(DataTablePager table, GridState gridState)
		{
			gridState.AddData(table);
			return Result.Success;
		}

		/// <summary>Empties the criteria and the grid.</summary>
		public Result ClearSearch()
		{
			foreach (string k in VContext.ControlValues.Keys.Cast<string>().ToList())
			{
				object v = VContext.ControlValues[k];
				if (v is string) SetControlValue(k, "");
				else if (v is bool) SetControlValue(k, false);
				else if (v is string[]) SetControlValue(k, new string[2]);
				else if (v is GridState) ((GridState)v).Rows.Clear();
			}
			return Result.Success;
		}

		/// <summary>Hands the grid state with the selected rows back to the caller.</summary>
		public Result SelectRow()
		{
			Grid grid = ResultGrid;
			GridState gs = grid == null ? null : GetControlValue(grid.UniqueID) as GridState;
			if (gs == null || gs.SelectedRows.Count == 0) return OpenMessageBox(LoadLocalString("GridEntryMustBeSelected"));
			return CloseView(new object[] { gs });
		}

		public Result CancelSearch() { return CloseView(); }
	}
}

namespace Welririx.CDR
{
	/// <summary>Schedules a set of inspections: the page's ticked fields are written to each of them.</summary>
	public abstract class InspectionScheduleBaseApplet : ChildVisualApplet
	{
		protected abstract string CompListID { get; }
		protected abstract Type ComponentType { get; }
		protected abstract int Height { get; }
		protected abstract string Title { get; }
		protected abstract string ViewPage { get; }
		protected abstract int Width { get; }

		public Result InitView(ArrayList keys)
		{
			SaveStateValue("Schedule.Keys", keys);
			int i = 0;
			foreach (object k in keys)
			{
				Welririx.Core.Business.ComponentBase c = (Welririx.Core.Business.ComponentBase)ServerApplication.NewComponent(ComponentType, CurrentUser);
				c.PrimaryKey = k;
				if (c.LoadByKey().IsSuccess) CompList.Add(c, i++ == 0 ? CompListID : CompListID + i);
			}
			return OpenModalWindow(ViewPage, Width, Height, Title);
		}

		private static readonly string[][] s_fields = {
			new[] { "cbCallDate", "ebCallDateTime", "CallDateTime" }, new[] { "cbScheduleDate", "ebScheduledDateTime", "ScheduledDateTime" },
			new[] { "cbTimePref", "ebTimePreference", "TimePreference" }, new[] { "cbAssignedTo", "ebAssignedTo", "AssignedTo.EmployeeID" },
			new[] { "cbComments", "hcComments", "Comments" } };

		/// <summary>Save: each field whose "apply" box is ticked is written to every component and stored; a bad date or an assignee who is not an inspector stops the save.</summary>
		public Result OnSave()
		{
			Result ret = Result.Success;
			List<string[]> ticked = s_fields.Where(f => Converter.ToBoolean(GetControlValue(f[0]))).ToList();
			foreach (string[] f in ticked)
			{
				string v = Converter.CastToString(GetControlValue(f[1])).Trim();
				if (v.Length == 0) continue;
				Welririx.Resources.Employee emp = f[2].StartsWith("AssignedTo.") ? Store.Get<Welririx.Resources.Employee>(v) : null;
				if (f[2].StartsWith("AssignedTo.") && (emp == null || !emp.IsInspector)) SetValidationMessage(f[1], LoadLocalString("InvalidAssignee"));
				if (f[2].EndsWith("DateTime") && Converter.CastToDateTime(v) == Welririx.Core.Business.NullDefault.DateTimeDefault) SetValidationMessage(f[1], "Invalid date.");
			}
			if (ValidationMessages.Count > 0) return Result.Success;
			foreach (System.Collections.DictionaryEntry de in CompList)
			{
				ComponentList one = new ComponentList();
				one.Add(de.Value, "X");
				foreach (string[] f in ticked)
					PathBinder.SetPath(one, "X." + f[2], Converter.CastToString(GetControlValue(f[1])).Trim());
				ret += ((Welririx.Core.Business.ComponentBase)de.Value).Update();
			}
			return ret.IsSuccess ? CloseView(true) : ret;
		}

		public Result OnCancel() { return CloseView(false); }
	}
}

namespace Welririx.Core.Calendar
{
	public interface ICalendarPopulator
	{
		Result GetSummaryCalendarItems(ISummaryCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
		Result GetDetailCalendarItems(IDetailCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
		Result OnZoom(string key);
		Result OnRescheduleItem(string key, string employeeId, DateTime start, IDetailCalendarItemCollection items);
	}

	public interface ISummaryCalendarItemCollection
	{
		DateTime BeginRange { get; }
		DateTime EndRange { get; }
		void Add(SummaryCalendarItem item);
	}

	public interface IDetailCalendarItemCollection
	{
		DateTime BeginRange { get; }
		DateTime EndRange { get; }
		void Add(DetailCalendarItem item);
		void SetCanReschedule(bool can, string displayName);
	}

	public class SummaryCalendarItem
	{
		public SummaryCalendarItem(DateTime day, string text) { Day = day; Text = text; }
		public DateTime Day { get; private set; }
		public string Text { get; private set; }
	}

	public class DetailCalendarItem
	{
		public DetailCalendarItem(string key, DateTime start, DateTime end, string type, string employeeId, string description, object tag)
		{
			Key = key; Start = start; End = end; Type = type; EmployeeID = employeeId; Description = description; Tag = tag;
		}
		public string Key { get; private set; }
		public DateTime Start { get; private set; }
		public DateTime End { get; private set; }
		public string Type { get; private set; }
		public string EmployeeID { get; private set; }
		public string Description { get; private set; }
		public object Tag { get; private set; }
		public bool CanReschedule { get; set; }
	}

	/// <summary>The items of one calendar request.</summary>
	public class CalendarItems : ISummaryCalendarItemCollection, IDetailCalendarItemCollection
	{
		public CalendarItems(DateTime begin, DateTime end) { BeginRange = begin; EndRange = end; }
		public DateTime BeginRange { get; private set; }
		public DateTime EndRange { get; private set; }
		public List<SummaryCalendarItem> Summary { get; } = new List<SummaryCalendarItem>();
		public List<DetailCalendarItem> Details { get; } = new List<DetailCalendarItem>();
		public bool CanReschedule { get; private set; }
		public void Add(SummaryCalendarItem item) { Summary.Add(item); }
		public void Add(DetailCalendarItem item) { Details.Add(item); }
		public void SetCanReschedule(bool can, string displayName) { CanReschedule = can; }
	}
}

namespace Welririx.UI.Web.Controls
{
	public interface IToDoList
	{
		Result UpdateToDoListGrid(string gridId, GridState gstate, Welririx.Core.AccessControl.IAccessUser user, System.Collections.Specialized.StringDictionary parameters);
		Result SetToDoListGridId(string gridId);
		Result InitializeToDoListGrid(Grid grid, Welririx.Core.AccessControl.IAccessUser user, System.Collections.Specialized.StringDictionary parameters);
		Result PopulateToDoListActionCommands(MenuCommandCollection commands);
	}
}

namespace Welririx.Search
{
	/// <summary>The search a custom search window runs over its view.</summary>
	public class CustomSearchApplet : SearchApplet {}
}
