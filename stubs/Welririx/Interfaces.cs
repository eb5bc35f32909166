// Stand-in for the Welririx platform: the business component interfaces and enums src calls.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR
{
	public enum CDRProductFamily { CodeEnforcement = 1, CDRCE = CodeEnforcement, CaseInspections = 2 }
	public enum ApplicationSiteOption { Address, Parcel }
	public enum CDRFilterCodeGroupType { CodeEnforcementInspection, INSRES = CodeEnforcementInspection, CaseInspResultCode = CodeEnforcementInspection, InspectionResult = CodeEnforcementInspection }
	public enum CDRConstraintsEnum { NotConstrained, ViewOnly, NotVisibleHideField, Required }
	public enum CDRConstraintControlEnum { InspectionCaseGroup, InspectionCaseName, InspectionComments, InspectionExpirationDate, InspectionPriority, InspectionResolutionCode, InspectionSource, SitePropertyTab }

	public interface ITemplateSetup
	{
		CDRProductFamily CDRProductFamily { get; set; }
		object PrimaryKey { get; set; }
		bool ShowAsset { get; set; }
		ApplicationSiteOption PropertyOption { get; set; }
		Result LoadByKey();
	}
}

namespace Welririx.CDR.CodeEnforcement
{
	public enum CaseInspectionResultAction { None, ReSchedule, Comply, ReInspectionIsRequired, CreateReinspection, INITCreateComplianceInfo, UPDUpdateCIInfo }

	public interface IInspectionBase
	{
		int CaseInspectionKey { get; set; }
		IInspectionType InspectionType { get; set; }
	}

	public interface IInspection : IInspectionBase, IComponent
	{
		ICase Case { get; set; }
		IInspectionResult InspectionResult { get; set; }
		IEmployee AssignedTo { get; set; }
		IEmployee InspectedBy { get; set; }
		IEmployee ResultBy { get; set; }
		IEmployee ScheduledBy { get; set; }
		bool IsAssigned { get; set; }
		bool IsScheduled { get; set; }
		bool IsPartial { get; set; }
		bool IsLoaded { get; }
		bool ProcessCollectionsRecursively { get; set; }
		DateTime ScheduledDateTime { get; set; }
		DateTime CallDateTime { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime CompletedDateTime { get; set; }
		DateTime ResultDateTime { get; set; }
		DateTime LastModifiedDateTime { get; set; }
		decimal InspectionHours { get; set; }
		int OdometerStart { get; set; }
		int OdometerStop { get; set; }
		int SameTripInspection { get; set; }
		string Comments { get; set; }
		string InspectionStatus { get; set; }
		string TimePreference { get; set; }
		string Description { get; set; }
		InspectionDetailCollection InspectionDetails { get; }
		AttachmentCollection InspectionAttachments { get; }
		ViolatedCodeCollection InspectionCodeViolations { get; }
		LogCollection Logs { get; }
		Result Load();
		Result Clear();
		object GetOriginalDataValue(string property);
		Result CheckScheduleCondition();
		int GetOpenCodeViolationCount();
		Result RecordInspectionResult();
		Result RecordInspectionResult(IInspection reInspection, IViolatedCode complianceInfo);
		Result RecordInspectionResult(IInspection template, IViolatedCode complianceInfo, IInspection reInspection, bool useDefault, bool closeStatus);
	}

	public interface IInspectionCollection : IEnumerable
	{
		int Count { get; }
		Result Add(object item);
		Result Clear();
		Result Load(DBOperativeCollection where);
		Result Load(DBOperativeCollection from, DBOperativeCollection where);
	}

	public interface ICaseBase
	{
		int CaseKey { get; set; }
		string CaseNumber { get; set; }
		string CaseName { get; set; }
		ICaseType CaseType { get; set; }
	}

	public interface ICase : ICaseBase, IComponent
	{
		CodeComponent CaseInfoStatus { get; set; }
		ProcessState ProcessState { get; set; }
		DateTime? ExpireDateTime { get; set; }
		IEmployee AssignedTo { get; set; }
		SiteReference Parcel { get; set; }
		SiteReference Property { get; set; }
		SiteReference Address { get; set; }
		SiteReference Asset { get; set; }
		decimal LinearFromFeet { get; set; }
		decimal LinearToFeet { get; set; }
		bool IsLoaded { get; }
		CaseDetailCollection Details { get; }
		ViolatedCodeCollection CodeViolations { get; }
		InspectionCollection Inspections { get; }
		Result LoadByID();
		Result AddInspection(IInspection inspection);
		Result DeleteInspection(IInspection inspection);
		Result ProcessNextState();
		Result GetAssignedInspector(IInspection inspection, ref IEmployee employee);
	}

	public interface ICaseTypeBase
	{
		int CaseTypeKey { get; set; }
	}

	public interface ICaseType : ICaseTypeBase, IComponent
	{
		string CaseType { get; set; }
	}

	public interface IInspectionTypeBase
	{
		int CaseInspTypeKey { get; set; }
		ICaseType CaseType { get; set; }
	}

	public interface IInspectionType : IInspectionTypeBase, IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		ProcessState AddOnProcessState { get; set; }
		FormulaHandler ScheduleConditionFormula { get; set; }
		Result Load();
		Result ValidateInspectionType();
	}

	public interface IInspectionTypeCollection : IEnumerable
	{
		int Count { get; }
		Result Add(object item);
		Result Clear();
		Result Load(DBOperativeCollection where);
		bool FindByKey<T>(object key, ref T found);
	}

	public interface IInspectionResult : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
		bool CheckForPartial { get; set; }
		CaseInspectionResultAction ResultAction { get; set; }
		CodeComponent AutoComplianceCodeViolationStatus { get; set; }
		Result Clear();
	}

	public interface IInspectionResultCollection : IEnumerable
	{
		Result Add(object item);
		Result Clear();
		Result Load();
		Result Load(DBOperativeCollection from, DBOperativeCollection where, DBOperativeCollection order);
		bool FindByKey<T>(object key, ref T found);
	}

	public interface IInspectionResultGroupLink
	{
		IInspectionResult InspectionResult { get; set; }
	}

	public interface IInspectionResultGroupLinkCollection : IEnumerable
	{
		Result Load(DBOperativeCollection where);
	}

	public interface IViolatedCode : IComponent
	{
		int CaseInspectionCodeViolationKey { get; set; }
		ICase Case { get; set; }
		CodeComponent ViolationStatus { get; set; }
		DateTime StatusDateTime { get; set; }
		string Comments { get; set; }
		Result Clear();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
	}

	public interface IViolatedCodeCollection : IEnumerable
	{
		int Count { get; }
		int Case { get; set; }
		Result Add(object item);
		Result Clear();
		Result Load();
	}

	public interface IInspectionDetail : IComponent
	{
		int InspDetailKey { get; set; }
		IInspection Inspection { get; set; }
		IInspectionDetailType InspectionDetailType { get; set; }
		Result AddInspectionDetail();
		Result Delete();
		Result UpdateInspectionDetail();
		Result RemoveAgencyChildren();
	}

	public interface IInspectionDetailType : IComponent
	{
		int InspectionDetailTypeKey { get; set; }
		string Description { get; set; }
		string ClassName { get; set; }
		AccessItem AccessItem { get; set; }
		IInspectionType InspectionType { get; set; }
	}

	public interface IInspectionDetailLogCollection : IEnumerable
	{
		int InspectionDetail { get; set; }
		Result Load();
	}

	public interface ICaseDetail : IComponent
	{
		int CaseDetailKey { get; set; }
		ICase Case { get; set; }
		CaseDetailType CaseDetailType { get; set; }
		Result AddCaseDetail();
		Result Delete();
	}

	public interface ILog : IComponent
	{
		int CaseEventLogKey { get; set; }
		IInspection Inspection { get; set; }
		ICase Case { get; set; }
		Result AddLog();
		Result UpdateLog();
		Result Clear();
		Result Delete();
	}

	public interface IConstraint
	{
		CDRConstraintsEnum Setting { get; set; }
		Result Load(DBOperativeCollection where);
		Result Clear();
	}

	public interface IFilterGroup
	{
		int FilterGroupKey { get; set; }
		string Name { get; set; }
		bool ShowAllCode { get; set; }
	}

	public interface IFilterGroupCollection : IEnumerable
	{
		int Count { get; }
		Result Add(object item);
		Result Clear();
		Result Load(DBOperativeCollection where);
		bool FindByKey<T>(object key, ref T found);
	}
}

namespace Welririx.Resources
{
	public interface IEmployeeBase
	{
		string EmployeeID { get; set; }
	}

	public interface IEmployee : IEmployeeBase
	{
		bool IsInspector { get; set; }
		Result Clear();
	}
}

namespace Welririx.Core
{
	public interface IWelririxEvent
	{
		string ProductFamilyName { get; set; }
		string BusinessObjectName { get; set; }
		string Name { get; set; }
		IEventHandlerCollection AssociatedEvents { get; }
		Result Load();
	}

	public interface IEventHandler
	{
		int HandlerKey { get; set; }
		string HandlerDisplayName { get; set; }
		Result Load();
		Result Delete();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
	}

	public interface IEventHandlerCollection : IEnumerable
	{
		Result Load();
	}

	public interface IComponentCode
	{
		string Code { get; set; }
	}

	public interface IReadOnlyComponent
	{
		Result Clear();
	}
}

namespace Welririx.Property
{
	public interface IAddress
	{
		Result GetSearchParams(string family, string commonId, DBOperativeCollection columns, object a, object b, bool c, bool d);
		Result AddTablesToSchema(SchemaLoader loader, string family, string commonId, ref CDBSchema schema);
	}
}
