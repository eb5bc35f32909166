/*
 * Opens the case inspection search popup from CaseInspectionPopup.ascx under PagePath, either
 * modal with a default title or with the caller choosing modal.
 */
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.CodeEnforcement
{
	/// <summary>
	///		Summary description for CaseInspectionPopup.
	/// </summary>
	public class CaseInspectionPopupApplet : Welririx.Search.SearchApplet
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public CaseInspectionPopupApplet()
		{}

		//------------------------------------------------------------------------------
		public override Result InitView()
		{
			DefaultTitle = "Case Inspection Popup Form";
			return InitView(true, PagePath + "/CaseInspectionPopup.ascx");
		}

		/// <summary>
		/// The extra true is passed through to the three-argument InitView of SearchApplet.
		/// </summary>
		public Result InitView(bool modal)
		{
			return InitView(modal, true, PagePath + "/CaseInspectionPopup.ascx");
		}

	}
}
