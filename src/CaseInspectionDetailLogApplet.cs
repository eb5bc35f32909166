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
                string CompId = oKey.ToString();
                IInspectionDetail invDetail = 
                    (IInspectionDetail) NewComponent(
                    "Welririx.CDR.CodeEnforcement.InspectionDetail");
                IInspectionDetailLogCollection invDetailColl = 
                    (IInspectionDetailLogCollection)NewComponent(
                    "Welririx.CDR.CodeEnforcement.InspectionDetailLogCollection");
                if (invDetail != null && invDetailColl != null)
                {
                    CompList.Add(invDetail, m_DETAIL);
                    CompList.Add(invDetailColl, m_DETAILLOG);

                    if (CompId.Length > 0)
                    {
                        invDetail.InspDetailKey = int.Parse(CompId);
                        invDetailColl.InspectionDetail = int.Parse(CompId);
                        result = invDetail.LoadByKey();
                        if (result.IsSuccess)
                        {
                            result = invDetailColl.Load();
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
