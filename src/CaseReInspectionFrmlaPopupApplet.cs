/*
 * Drives a modal popup that lists the handlers attached to one named event of an owner component,
 * and lets the user select, code, edit or delete them. The InitView overloads store in applet
 * state the owner moniker, the event name, the selected ident and, optionally, the add, update and
 * delete access ids. InitialLoad and RefreshGrid read these back, load the event and fill a
 * two-column table of handler display name and handler key. Coding or editing a handler opens the
 * code event applet as a child, with RefreshGrid as its callback. CleanUpStateSettings removes
 * every state key the overloads write.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.CDR.CodeEnforcement;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.CodeEnforcement
{
	public class CaseReInspectionFrmlaPopupApplet:Welririx.UI.Web.ChildVisualApplet
	{
		public CaseReInspectionFrmlaPopupApplet()
		{
		}


		protected override string PageUrl
		{
			get
			{
				return this.PagePath+"/CaseReInspectionFrmlaPopup.aspx";
			}
		}


		protected override Welririx.Core.Result RetrieveStateSettings()
		{

			return base.RetrieveStateSettings();

		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}


		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("owner");
			this.ClearStateValue("event");
			this.ClearStateValue("selIdent");
			this.ClearStateValue("AddAccess");
			this.ClearStateValue("UpdAccess");
			this.ClearStateValue("DelAccess");
		}


		/// <summary>
		/// An exception from base defaulting is shown in an error box and swallowed, so the method
		/// then returns Success.
		/// </summary>
		protected override Welririx.Core.Result SetDefaultValues()
		{
			Result oResult=Result.Success;
			try
			{
				oResult=base.SetDefaultValues();
			}
			catch(Exception exp)
			{
				this.OpenErrorBox(exp);
			}
			return oResult;
		}

		/// <summary>
		/// Opens the popup with the default title and selIdent -1. This overload saves no access
		/// ids.
		/// </summary>
		public Result InitView(string owner, string evtName)
		{
			return this.InitView(false,owner,evtName, -1 , "");

		}

		public Result InitView(string owner, string evtName, string sPopupTitle)
		{
			return this.InitView(true,owner,evtName, -1 , sPopupTitle);

		}

		/// <summary>
		/// Opens a 600 by 286 modal window titled sPopupTitle, or "Formula Popup" when bUseTitle is
		/// false. It then records owner, event and selectedIdent for InitialLoad. Any exception is
		/// shown in an error box, and the result reached so far is returned.
		/// </summary>
		public Result InitView(bool bUseTitle, string owner, string evtName, int selectedIdent, string sPopupTitle)
		{
			Result oResult=Result.Success;
			try
			{
				if(bUseTitle)
					oResult=this.OpenModalWindow(PageUrl,600,286,sPopupTitle);
				else
					oResult=this.OpenModalWindow(PageUrl,600,286,"Formula Popup");

				// InitialLoad casts selIdent directly to int, so it must be stored as an int.
				this.SaveStateValue("owner",owner);
				this.SaveStateValue("event",evtName);
				this.SaveStateValue("selIdent",selectedIdent);



			}
			catch(Exception exp)
			{
				this.OpenErrorBox(exp);
			}

			return oResult;

		}

		/// <summary>
		/// Saves the access ids first, then delegates to the five-argument overload with selIdent
		/// -1 and the given title.
		/// </summary>
		public Result InitView(string owner, string evtName, string sPopupTitle,
								int nAddAccess, int nUpdAccess, int nDelAccess)
		{
			Result oResult=Result.Success;

			// save permissions in state
			this.SaveStateValue("AddAccess",nAddAccess);
			this.SaveStateValue("UpdAccess",nUpdAccess);
			this.SaveStateValue("DelAccess",nDelAccess);

			oResult = InitView(true, owner , evtName, -1 , sPopupTitle);			

			return oResult;
		}

		/// <summary>
		/// Works like the five-argument overload but also stores the three access ids, inside the
		/// same try block.
		/// </summary>
		public Result InitView(bool bUseTitle, string owner, string evtName, 
                int selectedIdent, string sPopupTitle,
                int nAddAccess, int nUpdAccess, int nDelAccess)
		{
			Result oResult=Result.Success;
			try
			{
				if(bUseTitle)
					oResult = this.OpenModalWindow(PageUrl,600,286,sPopupTitle);
				else
					oResult = this.OpenModalWindow(PageUrl,600,286,"Formula Popup");

				this.SaveStateValue("owner",owner);
				this.SaveStateValue("event",evtName);
				this.SaveStateValue("selIdent",selectedIdent);

				// save permissions in state
				this.SaveStateValue("AddAccess",nAddAccess);
				this.SaveStateValue("UpdAccess",nUpdAccess);
				this.SaveStateValue("DelAccess",nDelAccess);


			}
			catch(Exception exp)
			{
				this.OpenErrorBox(exp);
			}

			return oResult;

		}

		/// <summary>
		/// Loads the event named in state for the owner's family and component, then binds its
		/// handlers to the page's SelectionGrid, keyed by handler key, and applies the saved access
		/// ids. If the event fails to load, the grid is not filled and the failure is returned.
		/// </summary>
		protected override Welririx.Core.Result InitialLoad()
		{
			Result oResult=Result.Success;
			string owner=(string)this.GetStateValue("owner");
			string evtName=(string)this.GetStateValue("event");
			int selectedIdent=(int)this.GetStateValue("selIdent");
            int nAddAccess=Converter.CastToInt(this.GetStateValue("AddAccess"));
            int nUpdAccess=Converter.CastToInt(this.GetStateValue("UpdAccess"));
            int nDelAccess=Converter.CastToInt(this.GetStateValue("DelAccess"));



            // The as cast yields null when the hosting page is not a CaseReInspectionFrmlaPopup.
            // It is only dereferenced after a successful event load.
            CaseReInspectionFrmlaPopup callingPage=this.Page as CaseReInspectionFrmlaPopup;

            DataTable oEventTable = new DataTable();
			oEventTable.Columns.Add("dispName");
			oEventTable.Columns.Add("intName");

			IWelririxEvent oEvent=(IWelririxEvent)ServerApplication.NewComponent("Welririx.Core.WelririxEvent",null,this.CurrentUser);

			// The owner moniker is split into a family name and a component name which, together
			// with the event name, identify the event to load.
			oEvent.ProductFamilyName=Moniker.GetFamilyName(owner);
			oEvent.BusinessObjectName=Moniker.GetCompName(owner);
			oEvent.Name=evtName;


			oResult=oEvent.Load();

			if (oResult.IsSuccess)
			{
				// The associated handlers must be loaded before they are enumerated.
				oEvent.AssociatedEvents.Load();

				IEventHandlerCollection oEventHandlers=oEvent.AssociatedEvents;

				foreach (IEventHandler oEventHandler in oEventHandlers)
				{
					DataRow oEventRow=oEventTable.NewRow();
					// intName holds the handler key and serves as the grid's key column; dispName
					// is the text shown to the user.
					oEventRow["intName"] = oEventHandler.HandlerKey;
					oEventRow["dispName"] = oEventHandler.HandlerDisplayName;
					oEventTable.Rows.Add(oEventRow);
				}

				callingPage.SelectionGrid.AddData(oEventTable);
				callingPage.SelectionGrid.KeyColumn = "intName";

				callingPage.SelectionGrid.AddAccessID = nAddAccess;
				callingPage.SelectionGrid.EditAccessID = nUpdAccess;
				callingPage.SelectionGrid.DeleteAccessID = nDelAccess;

			}


			return oResult;
		}

		/// <summary>
		/// Opens the code event applet for the stored owner and event in component mode, passing
		/// methodName as the member to edit. RefreshGrid runs when the child returns.
		/// </summary>
		public Result EditCalculation(string methodName)
		{
			Result oResult=Result.Success;
			string owner =(string)this.GetStateValue("owner");
			string evtName =(string)this.GetStateValue("event");
			GridState state = (GridState)GetControlValue("CalcGrid");
			oResult = CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(this.RefreshGrid), new object[] { owner, evtName, "component", "", methodName });
			return oResult;
		}

		/// <summary>
		/// Makes the same child call as EditCalculation but without a method name.
		/// </summary>
		public Result CodeNewCalculation()
		{
			Result oResult=Result.Success;
			string owner =(string)this.GetStateValue("owner");
			string evtName =(string)this.GetStateValue("event");
			oResult = CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(this.RefreshGrid), new object[] { owner, evtName,"component" });

			return oResult;
		}

		/// <summary>
		/// Closes the popup and hands the CalcGrid state back to the caller as the only return
		/// value.
		/// </summary>
		public Result OnNavSelect()
		{
			GridState state = (GridState)GetControlValue("CalcGrid");
			return CloseModalView(new object[] { state });
		}

		/// <summary>
		/// Deletes the handler whose key is the first entry in the grid's deleted keys, inside a
		/// transaction. The transaction commits when the delete succeeds and rolls back when it
		/// fails. An exception also rolls back and becomes error 100 carrying the exception
		/// message. The grid is refreshed whether or not the delete worked, and the refresh result
		/// is combined with the delete result.
		/// </summary>
		public Result OnDeleteCalculation()
		{
			string owner =(string)this.GetStateValue("owner");
			string evtName =(string)this.GetStateValue("event");
			GridState state = (GridState)GetControlValue("CalcGrid");

			// DeletedKeys must hold at least one entry, and the first entry must parse as an int.
			// Any other entries are ignored.
			int nHandlerKey=int.Parse(state.DeletedKeys[0].ToString());

			IEventHandler oEventHandler = (IEventHandler)ServerApplication.NewComponent("Welririx.Core.EventHandler",null,this.CurrentUser);
			oEventHandler.HandlerKey=nHandlerKey;

			Result oResult = oEventHandler.Load();
			if (oResult.IsSuccess)
			{
				oResult += oEventHandler.BeginTransaction();
				try
				{
					oResult +=  oEventHandler.Delete();
					if (oResult.IsSuccess)
					{
						oEventHandler.CommitTransaction();
					}
					else
					{
						oEventHandler.RollBackTransaction();
					}
				}
				catch(Exception exp)
				{
					oEventHandler.RollBackTransaction();
					oResult += new Result(100L, ResultSeverity.Error, exp.Message);
				}
			}
			return oResult + RefreshGrid();
		}

		/// <summary>
		/// Rebuilds the handler table the same way InitialLoad does and pushes it into the CalcGrid
		/// state. If the event fails to load, an empty two-column table is pushed instead. The
		/// params signature lets this method serve as the child applet callback.
		/// </summary>
		public Result RefreshGrid(params object[] parms)
		{
			Result oResult=Result.Success;
			string owner =(string)this.GetStateValue("owner");
			string evtName =(string)this.GetStateValue("event");
			int selectedIdent=(int)this.GetStateValue("selIdent");
			GridState state = (GridState)GetControlValue("CalcGrid");

			DataTable oEventTable = new DataTable();
			oEventTable.Columns.Add("dispName");
			oEventTable.Columns.Add("intName");

			IWelririxEvent oEvent=(IWelririxEvent)ServerApplication.NewComponent("Welririx.Core.WelririxEvent",null,this.CurrentUser);

			oEvent.ProductFamilyName=Moniker.GetFamilyName(owner);
			oEvent.BusinessObjectName=Moniker.GetCompName(owner);
			oEvent.Name=evtName;

			oResult=oEvent.Load();

			if (oResult.IsSuccess)
			{
				oEvent.AssociatedEvents.Load();

				IEventHandlerCollection oEventHandlers=oEvent.AssociatedEvents;

				foreach (IEventHandler oEventHandler in oEventHandlers)
				{
					DataRow oEventRow=oEventTable.NewRow();
					oEventRow["intName"] = oEventHandler.HandlerKey;
					oEventRow["dispName"] = oEventHandler.HandlerDisplayName;
					oEventTable.Rows.Add(oEventRow);
				}
			}

			state.AddData(oEventTable,false);

			return oResult;

		}

	}
}
