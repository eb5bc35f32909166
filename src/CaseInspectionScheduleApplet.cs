using System;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;


namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	/// This case inspection applet is used to schedule case inspections.  
	/// When scheduling case inspections, parameters are first collected through a modal popup 
	/// form.
	/// </summary>
	public class CaseInspectionScheduleApplet : Welririx.CDR.InspectionScheduleBaseApplet
	{
		#region Private Const
		/// <summary>
		/// CompListID returns this, so it must match the ID under which the IInspection component
		/// is registered.
		/// </summary>
		private const string m_CaseInspection = "Inspection";
		#endregion


		#region Protected Properties
		/// <summary>
		/// Gets the comp list ID.
		/// </summary>
		protected override string CompListID
		{
			get { return m_CaseInspection; }
		}
		//
		/// <summary>
		/// Gets the type of component.
		/// </summary>
		protected override System.Type ComponentType
		{
			get{return typeof(IInspection);}
		}
		//
		/// <summary>
		/// Gets the height of the modal popup form.
		/// </summary>
		protected  override int Height
		{
			// The scheduling popup is opened 800 wide, as set by Width below, and 581 high.
			get	{return 581;	}
		}
		//
		/// <summary>
		/// Gets the title for popup form.
		/// </summary>
		protected  override string Title
		{
			get{return "Schedule Case Inspections";	}
		}
		//
		/// <summary>
		/// Gets the aspx page to be opened in the modal popup form.
		/// </summary>
		protected  override string ViewPage
		{
			get{return this.PagePath + "/CaseInspectionSchedule.aspx";}
		}
		//
		/// <summary>
		/// Gets the width for modal popup form.
		/// </summary>
		protected override int Width
		{
			get	{return 800;	}
		}
		#endregion
	}
}
