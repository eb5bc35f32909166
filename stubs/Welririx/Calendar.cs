// Stand-in for the Welririx platform: the plain calendar page that shows an ICalendarPopulator applet's items.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Welririx.Core;
using Welririx.Core.Calendar;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The calendar (Calendar.axd?moniker=Full.Applet.Name starts the applet, Calendar.axd?aid=instance shows it): the chosen
	/// inspectors' month of day totals (GetSummaryCalendarItems), one day's items (GetDetailCalendarItems), rescheduling the
	/// chosen item to another inspector or date (OnRescheduleItem) and its zoom (OnZoom).
	/// </summary>
	public class CalendarHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
	{
		private const string m_URL = "~/Calendar.axd";
		public bool IsReusable { get { return true; } }

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest req = context.Request;
			VisualApplet applet = AppletHost.Get(req["aid"]);
			if (applet == null && !string.IsNullOrEmpty(req["moniker"]))
			{
				applet = AppletHost.Create(req["moniker"], null);
				Result r;
				try { r = AppletHost.Start(applet, new object[0]); }
				catch (Exception e) { r = new Result(1004, ResultSeverity.Error, e.Message); }
				if (!r.IsSuccess && !string.IsNullOrEmpty(r.Message)) applet.Messages.Add(r.Message);
				if (applet is ICalendarPopulator)
				{
					applet.SetViewPage(m_URL);
					applet.NextUrl = null;
					context.Response.Redirect(applet.ViewUrl, false);
					return;
				}
			}
			ICalendarPopulator cal = applet as ICalendarPopulator;
			if (cal == null)
			{
				context.Response.Write("<html><body><p>No calendar applet is open. <a href=\"Default.aspx\">Start page</a></p></body></html>");
				return;
			}
			applet.NextUrl = null;
			DateTime month = (DateTime?)applet.GetStateValue("Calendar.Month") ?? new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			DateTime? day = (DateTime?)applet.GetStateValue("Calendar.Day");
			string[] emps = (string[])applet.GetStateValue("Calendar.Employees") ?? new[] { applet.CurrentUser.Employee.EmployeeID };
			bool completed = true.Equals(applet.GetStateValue("Calendar.Completed")), unassigned = true.Equals(applet.GetStateValue("Calendar.Unassigned"));
			if (req.HttpMethod == "POST")
			{
				emps = req.Form.GetValues("cbInspector") ?? new string[0];
				completed = req.Form["cbCompleted"] != null;
				unassigned = req.Form["cbUnassigned"] != null;
				DateTime m;
				if (DateTime.TryParseExact((req.Form["ebMonth"] ?? "").Trim(), "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out m)) month = m;
				else applet.Messages.Add("The month must read yyyy-MM.");
				if (req.Form["btnPrevious"] != null) month = month.AddMonths(-1);
				if (req.Form["btnNext"] != null) month = month.AddMonths(1);
				DateTime d;
				if (req.Form["btnDay"] != null && DateTime.TryParseExact(req.Form["btnDay"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) day = d;
				if (req.Form["btnZoom"] != null)
				{
					applet.VContext.SourceID = "gDay";
					Check(applet, cal.OnZoom(req.Form["btnZoom"]));
				}
				if (req.Form["btnReschedule"] != null && day.HasValue) Reschedule(applet, cal, req, day.Value, emps, completed, unassigned);
			}
			applet.SaveStateValue("Calendar.Month", month);
			applet.SaveStateValue("Calendar.Day", day);
			applet.SaveStateValue("Calendar.Employees", emps);
			applet.SaveStateValue("Calendar.Completed", completed);
			applet.SaveStateValue("Calendar.Unassigned", unassigned);
			if (applet.NextUrl != null)
			{
				string url = applet.NextUrl;
				applet.NextUrl = null;
				context.Response.Redirect(url, false);
				return;
			}
			context.Response.ContentType = "text/html";
			context.Response.Write(Render(applet, cal, month, day, emps, completed, unassigned));
		}

		private static void Check(VisualApplet applet, Result r)
		{
			if (r != null && r.HasFailed) applet.Messages.Add(string.IsNullOrEmpty(r.Message) ? "Error " + r.ResultCode : r.Message);
		}

		private static CalendarItems Details(VisualApplet applet, ICalendarPopulator cal, DateTime day, string[] emps, bool completed, bool unassigned)
		{
			CalendarItems items = new CalendarItems(day, day);
			Check(applet, cal.GetDetailCalendarItems(items, emps, completed, unassigned));
			return items;
		}

		/// <summary>Moves the chosen item of the day shown: a blank inspector keeps the item's, a date without a time keeps its time of day.</summary>
		private static void Reschedule(VisualApplet applet, ICalendarPopulator cal, HttpRequest req, DateTime day, string[] emps, bool completed, bool unassigned)
		{
			CalendarItems shown = Details(applet, cal, day, emps, completed, unassigned);
			DetailCalendarItem item = shown.Details.FirstOrDefault(x => x.Key == req.Form["gDay$sel"]);
			if (item == null) { applet.Messages.Add(Strings.Load("GridEntryMustBeSelected", null)); return; }
			if (!shown.CanReschedule && !item.CanReschedule) { applet.Messages.Add("This item cannot be rescheduled."); return; }
			string emp = (req.Form["ebNewInspector"] ?? "").Trim();
			if (emp.Length == 0) emp = item.EmployeeID;
			else
			{
				Welririx.Resources.Employee e = Store.Get<Welririx.Resources.Employee>(emp);
				if (e == null || !e.IsInspector) { applet.Messages.Add(Strings.Load("NotAnInspector", null)); return; }
			}
			string when = (req.Form["ebNewStart"] ?? "").Trim();
			DateTime start = item.Start;
			if (when.Length > 0)
			{
				if (!DateTime.TryParse(when, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)) { applet.Messages.Add("Invalid date."); return; }
				if (!when.Contains(":")) start = start.Date + item.Start.TimeOfDay;
			}
			Check(applet, cal.OnRescheduleItem(item.Key, emp, start, new CalendarItems(start.Date, start.Date)));
		}

		private static string Encode(object o) { return HttpUtility.HtmlEncode(Converter.CastToString(o)); }

		private static string Render(VisualApplet applet, ICalendarPopulator cal, DateTime month, DateTime? day, string[] emps, bool completed, bool unassigned)
		{
			StringBuilder h = new StringBuilder();
			h.Append("<!DOCTYPE html><html><head><title>" + Encode(applet.Title ?? "Calendar") + "</title></head><body><h2>Calendar</h2>");
			h.Append("<form method=\"post\" action=\"Calendar.axd?aid=" + Encode(applet.AppletID) + "\">");
			h.Append("<p>Month <input name=\"ebMonth\" value=\"" + month.ToString("yyyy-MM", CultureInfo.InvariantCulture) + "\"/> ");
			h.Append("<input type=\"submit\" name=\"btnPrevious\" value=\"&lt;\"/> <input type=\"submit\" name=\"btnShow\" value=\"Show\"/> <input type=\"submit\" name=\"btnNext\" value=\"&gt;\"/></p><p>Inspectors:");
			foreach (Welririx.Resources.Employee e in Store.All<Welririx.Resources.Employee>().Where(x => x.IsInspector).OrderBy(x => x.EmployeeID))
				h.Append(" <label><input type=\"checkbox\" name=\"cbInspector\" value=\"" + Encode(e.EmployeeID) + "\"" + (emps.Contains(e.EmployeeID) ? " checked" : "") + "/> " + Encode(e.EmployeeID) + " " + Encode(e.Name) + "</label>");
			h.Append("</p><p><label><input type=\"checkbox\" name=\"cbCompleted\"" + (completed ? " checked" : "") + "/> Show completed</label> ");
			h.Append("<label><input type=\"checkbox\" name=\"cbUnassigned\"" + (unassigned ? " checked" : "") + "/> Show unassigned</label></p>");

			CalendarItems sum = new CalendarItems(month, month.AddMonths(1).AddDays(-1));
			Check(applet, cal.GetSummaryCalendarItems(sum, emps, completed, unassigned));
			CalendarItems det = day.HasValue ? Details(applet, cal, day.Value, emps, completed, unassigned) : null;
			if (applet.Messages.Count > 0)
				h.Append("<ul class=\"messages\">" + string.Join("", applet.Messages.Select(m => "<li>" + Encode(m) + "</li>")) + "</ul>");
			applet.Messages.Clear();

			h.Append("<table class=\"month\" id=\"gMonth\"><tr>");
			foreach (string n in new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" }) h.Append("<th>" + n + "</th>");
			h.Append("</tr><tr>");
			for (int i = 0; i < (int)month.DayOfWeek; i++) h.Append("<td></td>");
			for (DateTime d = month; d < month.AddMonths(1); d = d.AddDays(1))
			{
				if (d.DayOfWeek == DayOfWeek.Sunday && d != month) h.Append("</tr><tr>");
				string ds = d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				h.Append("<td id=\"d" + ds + "\"><button type=\"submit\" name=\"btnDay\" value=\"" + ds + "\">" + d.Day + "</button>");
				foreach (SummaryCalendarItem s in sum.Summary.Where(x => x.Day.Date == d)) h.Append(" <span class=\"total\">" + Encode(s.Text) + "</span>");
				h.Append("</td>");
			}
			h.Append("</tr></table>");

			if (det != null)
			{
				h.Append("<h3>" + day.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</h3><table class=\"grid\" id=\"gDay\"><tr><th></th><th>Start</th><th>Type</th><th>Inspector</th><th>Description</th><th></th></tr>");
				foreach (DetailCalendarItem it in det.Details.OrderBy(x => x.Start))
					h.Append("<tr><td><input type=\"radio\" name=\"gDay$sel\" value=\"" + Encode(it.Key) + "\"/></td><td>" + it.Start.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + "</td><td>" + Encode(it.Type)
						+ "</td><td>" + Encode(it.EmployeeID) + "</td><td>" + Encode(it.Description) + "</td><td><button type=\"submit\" name=\"btnZoom\" value=\"" + Encode(it.Key) + "\">Zoom</button></td></tr>");
				h.Append("</table><p>Reschedule the chosen item: inspector <input name=\"ebNewInspector\" value=\"\"/> date (yyyy-MM-dd [HH:mm]) <input name=\"ebNewStart\" value=\"\"/> ");
				h.Append("<input type=\"submit\" name=\"btnReschedule\" value=\"Reschedule\"/></p>");
			}
			h.Append("</form><p><a href=\"Default.aspx\">Start page</a></p></body></html>");
			return h.ToString();
		}
	}
}
