/*
 * Opens a popup window showing the log entries of one inspection detail. InitView adds a new
 * InspectionDetail and its log collection to CompList under "Detail" and "DetailLog". When the key
 * is not empty, it loads the detail and then its logs, and opens CaseInspectionDetailLog.aspx at
 * 673 by 536 only if loading succeeded.
 */
namespace Welririx.CDR.CodeEnforcement
{
	using System;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Core.AccessControl;
    using Welririx.Core.Data.Paging;
	using Welririx.CDR.CodeEnforcement;
using Welririx.Core;
	public class CaseInspectionDetailLogApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string m_DETAIL = "Detail";
		private const string m_DETAILLOG = "DetailLog";

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            try
            {
                result = base.SetDefaultValues();
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }

        public Result InitView(object oKey)
        {
            Result result = Result.Success;
            try
            {
                // A null key throws here, and a non-numeric key throws at int.Parse below. Both
                // are caught and shown in the error box, so no window opens.
                string sDetailKey = oKey.ToString();
                IInspectionDetail inspDetail = 
                    (IInspectionDetail) NewComponent(
                    "Welririx.CDR.CodeEnforcement.InspectionDetail");
                IInspectionDetailLogCollection inspDetailLogColl = 
                    (IInspectionDetailLogCollection)NewComponent(
                    "Welririx.CDR.CodeEnforcement.InspectionDetailLogCollection");
                if (inspDetail != null && inspDetailLogColl != null)
                {
                    CompList.Add(inspDetail, m_DETAIL);
                    CompList.Add(inspDetailLogColl, m_DETAILLOG);

                    // With an empty key both components stay unloaded, yet the window still opens,
                    // showing empty data.
                    if (sDetailKey.Length > 0)
                    {
                        inspDetail.InspDetailKey = int.Parse(sDetailKey);
                        inspDetailLogColl.InspectionDetail = int.Parse(sDetailKey);
                        result = inspDetail.LoadByKey();
                        // The logs are loaded only after the detail itself loads successfully, and
                        // both use the same parsed key.
                        if (result.IsSuccess)
                        {
                            result = inspDetailLogColl.Load();
                        }
                    }
                    if (result.IsSuccess)
                        OpenWindow(PagePath + "/CaseInspectionDetailLog.aspx", 673, 536);
                }
            }
            catch (Exception exp) { OpenErrorBox(exp); }
            return result;
        }
    }
}
