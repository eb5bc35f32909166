// Stand-in for the Welririx platform: the plain to-do list page that drives an applet's IToDoList members.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// ToDo.axd?moniker=... shows the to-do grid of the applet: it sets the grid's id, lets the applet build the grid
	/// (InitializeToDoListGrid) and shows its action commands, which run with the grid's id.
	/// </summary>
	public class ToDoPage : Welririx.UI.Web.Controls.Page
	{
		private const string m_GRID = "gdToDo";

		protected override string ViewPath { get { return "~/ToDo.axd"; } }

		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			VisualApplet applet = AppletHost.Get(Request["aid"]);
			if (applet == null && Request["moniker"] != null)
			{
				applet = AppletHost.Create(Request["moniker"], null);
				AppletHost.Start(applet, new object[0]);
				applet.SetViewPage("~/ToDo.axd");
				applet.NextUrl = null;
				Response.Redirect("~/ToDo.axd?aid=" + applet.AppletID, true);
			}
			HtmlForm form = AddForm("To-Do List");
			form.Controls.Add(new LiteralControl("<h2>To-Do List</h2>"));
			IToDoList todo = applet as IToDoList;
			if (todo == null) return;
			Grid grid = new Grid { ID = m_GRID };
			form.Controls.Add(grid);
			todo.SetToDoListGridId(m_GRID);
			todo.InitializeToDoListGrid(grid, AccessUser.Current, new StringDictionary());
			MenuCommandCollection commands = new MenuCommandCollection();
			todo.PopulateToDoListActionCommands(commands);
			int i = 0;
			foreach (MenuCommand c in commands)
			{
				c.ID = "mcToDo" + i++;
				c.Arguments = new object[] { m_GRID };
				form.Controls.Add(c);
			}
		}
	}
}
