// Stand-in for the Welririx platform: the business components src uses, plain classes over the in-memory store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.Resources
{
	public class Employee : ComponentBase, IEmployee
	{
		protected override string KeyName { get { return "EmployeeID"; } }
		public string EmployeeID { get; set; }
		public string Name { get; set; }
		public bool IsInspector { get; set; }
	}
}

namespace Welririx.Core
{
	/// <summary>A formula (business event handler): its answer is a stored value ("N" answers no).</summary>
	public class FormulaHandler : ComponentBase, IEventHandler
	{
		protected override string KeyName { get { return "HandlerKey"; } }
		public int HandlerKey { get; set; }
		public string HandlerDisplayName { get; set; }
		/// <summary>The business event ("Family.Component.Event") the handler belongs to.</summary>
		public string EventName { get; set; }
		public string Answer { get; set; }
		public object Evaluate(object[] args) { return string.IsNullOrEmpty(Answer) ? null : (object)Converter.ToBoolean(Answer); }
	}

	public class EventHandlerCollection : ComponentCollection<FormulaHandler>, IEventHandlerCollection
	{
		public string EventName { get; set; }
		public override Result Load() { m_items = Store.All<FormulaHandler>().Where(h => h.EventName == EventName).ToList(); return Result.Success; }
	}

	public class WelririxEvent : IWelririxEvent
	{
		public string ProductFamilyName { get; set; }
		public string BusinessObjectName { get; set; }
		public string Name { get; set; }
		public IEventHandlerCollection AssociatedEvents { get; private set; }
		public Result Load()
		{
			AssociatedEvents = new EventHandlerCollection { EventName = ProductFamilyName + "." + BusinessObjectName + "." + Name };
			return Result.Success;
		}
	}

	/// <summary>A code and its description (statuses, violation statuses).</summary>
	public class CodeComponent : ComponentBase, IComponentCode
	{
		protected override string KeyName { get { return "Code"; } }
		public string Code { get; set; }
		public string Description { get; set; }
	}
}

namespace Welririx.CDR
{
	public class TemplateSetup : ComponentBase, ITemplateSetup
	{
		protected override string KeyName { get { return "CDRProductFamily"; } }
		public CDRProductFamily CDRProductFamily { get; set; }
		public bool ShowAsset { get; set; }
		public ApplicationSiteOption PropertyOption { get; set; }
	}

	public static class CDRUtils
	{
		/// <summary>A result code is valid for an inspection type when it exists and is in the type's filter group (or the group shows all codes).</summary>
		public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType group, int inspTypeKey, string code, object user)
		{
			if (Store.Find(typeof(Welririx.CDR.CodeEnforcement.InspectionResult), (code ?? "").Trim()) == null) return false;
			Welririx.CDR.CodeEnforcement.InspectionType type = Store.Get<Welririx.CDR.CodeEnforcement.InspectionType>(inspTypeKey);
			if (type == null || type.FilterGroup <= 1) return true;
			Welririx.CDR.CodeEnforcement.FilterGroup fg = Store.Get<Welririx.CDR.CodeEnforcement.FilterGroup>(type.FilterGroup);
			return fg == null || fg.ShowAllCode || Store.All<Welririx.CDR.CodeEnforcement.InspectionResultGroupLink>().Any(l => l.FilterGroupKey == type.FilterGroup && Compare.Eq(l.InspectionResult, code));
		}
	}
}

namespace Welririx.CDR.CodeEnforcement
{
	public class ProcessState : ComponentBase
	{
		protected override string KeyName { get { return "ProcessStateKey"; } }
		public int ProcessStateKey { get; set; }
		public string Description { get; set; }
	}

	/// <summary>A key of a site record of another module (parcel, property, address, asset).</summary>
	public class SiteReference : ComponentBase
	{
		protected override string KeyName { get { return "Key"; } }
		public string Key { get; set; }
		public string ParcelKey { get { return Key; } set { Key = value; } }
		public string PropertyKey { get { return Key; } set { Key = value; } }
		public int AddressKey { get { return Converter.CastToInt(Key); } set { Key = value.ToString(); } }
		public int AssetKey { get { return Converter.CastToInt(Key); } set { Key = value.ToString(); } }
	}

	public class AccessItem : ComponentBase
	{
		protected override string KeyName { get { return "AccessId"; } }
		public int AccessId { get; set; }
	}

	public class CaseType : ComponentBase, ICaseType
	{
		protected override string KeyName { get { return "CaseTypeKey"; } }
		public int CaseTypeKey { get; set; }
		public string Name { get; set; }
		string ICaseType.CaseType { get { return Name; } set { Name = value; } }
	}

	public class Case : ComponentBase, ICase
	{
		protected override string KeyName { get { return "CaseKey"; } }
		public int CaseKey { get; set; }
		public string CaseNumber { get; set; }
		public string CaseName { get; set; }
		public ICaseType CaseType { get; set; }
		public CodeComponent CaseInfoStatus { get; set; }
		public ProcessState ProcessState { get; set; }
		public DateTime? ExpireDateTime { get; set; }
		public IEmployee AssignedTo { get; set; }
		public SiteReference Parcel { get; set; }
		public SiteReference Property { get; set; }
		public SiteReference Address { get; set; }
		public SiteReference Asset { get; set; }
		public decimal LinearFromFeet { get; set; }
		public decimal LinearToFeet { get; set; }
		public bool IsLoaded { get { return CaseKey > 1; } }
		public CaseDetailCollection Details { get { CaseDetailCollection c = new CaseDetailCollection { Case = CaseKey }; if (CaseKey > 1) c.Load(); return c; } }
		public ViolatedCodeCollection CodeViolations { get { ViolatedCodeCollection c = new ViolatedCodeCollection { Case = CaseKey }; if (CaseKey > 1) c.Load(); return c; } }
		public InspectionCollection Inspections { get { InspectionCollection c = new InspectionCollection { CaseKey = CaseKey }; if (CaseKey > 1) c.Load(); return c; } }
		public override string IDName { get { return "CaseNumber"; } }

		/// <summary>Loads the case by its case number.</summary>
		public override Result LoadByID()
		{
			Case c = Store.All<Case>().FirstOrDefault(x => Compare.Eq(x.CaseNumber, CaseNumber));
			if (c == null) return Result.NoDataFound;
			CaseKey = c.CaseKey;
			return LoadByKey();
		}

		/// <summary>Adds the inspection to this case; its type must belong to the case's type.</summary>
		public Result AddInspection(IInspection inspection)
		{
			if (CaseKey <= 1 && !Compare.Blank(CaseNumber)) LoadByID();
			InspectionType type = Store.Get<InspectionType>(inspection.InspectionType == null ? 0 : inspection.InspectionType.CaseInspTypeKey);
			if (type == null && inspection.InspectionType != null && !Compare.Blank(inspection.InspectionType.Code))
				type = Store.All<InspectionType>().FirstOrDefault(x => Compare.Eq(x.Code, inspection.InspectionType.Code) && x.CaseType != null && CaseType != null && x.CaseType.CaseTypeKey == CaseType.CaseTypeKey);
			if (type == null || type.CaseType != null && CaseType != null && type.CaseType.CaseTypeKey > 1 && type.CaseType.CaseTypeKey != CaseType.CaseTypeKey)
				return new Result(3507003, ResultSeverity.Error, "The inspection type is not valid for the case type.");
			inspection.Case = this;
			inspection.InspectionType = type;
			return ((Inspection)inspection).Add();
		}

		/// <summary>Deletes the inspection unless details, logs or code violations still refer to it.</summary>
		public Result DeleteInspection(IInspection inspection)
		{
			int key = inspection.CaseInspectionKey;
			if (Store.All<InspectionDetail>().Any(d => d.Inspection != null && d.Inspection.CaseInspectionKey == key)
				|| Store.All<Log>().Any(l => l.Inspection != null && l.Inspection.CaseInspectionKey == key)
				|| Store.All<ViolatedCode>().Any(v => v.InspectionKey == key))
				return new Result(ReturnCode.ConstraintViolation);
			return ((Inspection)inspection).Delete();
		}

		public Result ProcessNextState() { return Result.Success; }

		public Result GetAssignedInspector(IInspection inspection, ref IEmployee employee)
		{
			employee = AssignedTo;
			return employee == null ? Result.NoDataFound : Result.Success;
		}
	}

	public class InspectionType : ComponentBase, IInspectionType
	{
		private int m_key;
		protected override string KeyName { get { return "CaseInspTypeKey"; } }
		/// <summary>Setting the key of a stored type makes its case type known (loaded on demand, as the platform does).</summary>
		public int CaseInspTypeKey
		{
			get { return m_key; }
			set
			{
				m_key = value;
				InspectionType t = Store.Find(typeof(InspectionType), value) as InspectionType;
				if (t != null && t != this && (CaseType == null || CaseType.CaseTypeKey <= 1) && t.CaseType is ComponentBase) CaseType = (ICaseType)((ComponentBase)t.CaseType).Clone();
			}
		}
		public string Code { get; set; }
		public string Description { get; set; }
		public ICaseType CaseType { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public ProcessState AddOnProcessState { get; set; }
		public FormulaHandler ScheduleConditionFormula { get; set; }
		/// <summary>The filter group of result codes allowed for this type (0: all codes).</summary>
		public int FilterGroup { get; set; }

		public override string IDName { get { return "Code"; } }
		public override Result LoadByID() { return Load(); }

		/// <summary>Loads the type by its code (and case type when set).</summary>
		public new Result Load()
		{
			InspectionType t = Store.All<InspectionType>().FirstOrDefault(x => Compare.Eq(x.Code, Code) && (CaseType == null || CaseType.CaseTypeKey <= 1 || x.CaseType != null && x.CaseType.CaseTypeKey == CaseType.CaseTypeKey));
			if (t == null) return Result.NoDataFound;
			Store.Copy(t, this);
			return Result.Success;
		}

		public Result ValidateInspectionType()
		{
			return Store.Find(typeof(InspectionType), CaseInspTypeKey) != null || Load().ResultCode == (long)ReturnCode.Success ? Result.Success : new Result(3507003, ResultSeverity.Error, "Invalid inspection type.");
		}
	}

	public class InspectionResult : ComponentBase, IInspectionResult
	{
		protected override string KeyName { get { return "Code"; } }
		public string Code { get; set; }
		public string Description { get; set; }
		public bool CheckForPartial { get; set; }
		public CaseInspectionResultAction ResultAction { get; set; }
		public CodeComponent AutoComplianceCodeViolationStatus { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public FormulaHandler AddFollowUpInspectionFormula { get; set; }
		public FormulaHandler FollowUpInspectionConditionFormula { get; set; }
		/// <summary>The formula that gives the re-inspection's schedule date.</summary>
		public FormulaHandler InspScheduleDateFormula { get; set; }
	}

	public class FilterGroup : ComponentBase, IFilterGroup
	{
		protected override string KeyName { get { return "FilterGroupKey"; } }
		public int FilterGroupKey { get; set; }
		public string Name { get; set; }
		public bool ShowAllCode { get; set; }
		public CDRFilterCodeGroupType GroupType { get; set; }
		/// <summary>The group's links to inspection types: the types whose FilterGroup is this group.</summary>
		public FilterGroupTypeLinks InspectionTypeLinks { get { return new FilterGroupTypeLinks { FilterGroupKey = FilterGroupKey }; } }
	}

	public class FilterGroupTypeLinks
	{
		public int FilterGroupKey { get; set; }
		/// <summary>The keys of the linked inspection types.</summary>
		public List<int> InspectionType { get { return Store.All<InspectionType>().Where(t => t.FilterGroup == FilterGroupKey).Select(t => t.CaseInspTypeKey).ToList(); } }
	}

	public class InspectionResultGroupLink : ComponentBase, IInspectionResultGroupLink
	{
		protected override string KeyName { get { return "LinkKey"; } }
		public int LinkKey { get; set; }
		public int FilterGroupKey { get; set; }
		public FilterGroup FilterGroup { get { return Store.Get<FilterGroup>(FilterGroupKey); } }
		private string m_code;
		/// <summary>The linked result code as stored now.</summary>
		public IInspectionResult InspectionResult
		{
			get { return m_code == null ? null : Store.Get<InspectionResult>(m_code) ?? new InspectionResult { Code = m_code }; }
			set { m_code = value == null ? null : value.Code; }
		}
	}

	public class Inspection : ComponentBase, IInspection
	{
		private Inspection m_original;
		/// <summary>A new inspection refers to a blank type and blank employees (never null), as a loaded record does.</summary>
		public Inspection()
		{
			InspectionType = new InspectionType();
			AssignedTo = new Employee { EmployeeID = " " };
			ScheduledBy = new Employee { EmployeeID = " " };
		}
		protected override string KeyName { get { return "CaseInspectionKey"; } }
		public int CaseInspectionKey { get; set; }
		public IInspectionType InspectionType { get; set; }
		public ICase Case { get; set; }
		public IInspectionResult InspectionResult { get; set; }
		public IEmployee AssignedTo { get; set; }
		public IEmployee InspectedBy { get; set; }
		public IEmployee ResultBy { get; set; }
		public IEmployee ScheduledBy { get; set; }
		/// <summary>Derived from the assignee and the schedule date, as the stored flags are (a value set is ignored).</summary>
		public bool IsAssigned { get { return AssignedTo != null && !Compare.Blank(AssignedTo.EmployeeID); } set {} }
		public bool IsScheduled { get { return ScheduledDateTime != NullDefault.DateTimeDefault; } set {} }
		public bool IsPartial { get; set; }
		public DateTime ScheduledDateTime { get; set; }
		public DateTime CallDateTime { get; set; }
		public DateTime StartDateTime { get; set; }
		public DateTime CompletedDateTime { get; set; }
		public DateTime ResultDateTime { get; set; }
		public DateTime LastModifiedDateTime { get; set; }
		public decimal InspectionHours { get; set; }
		public int OdometerStart { get; set; }
		public int OdometerStop { get; set; }
		public int SameTripInspection { get; set; }
		public string Comments { get; set; }
		public string InspectionStatus { get; set; }
		public string TimePreference { get; set; }
		public string Description { get; set; }
		public string Location { get; set; }
		public int InspectionTypeNumber { get; set; }
		public bool IsLoaded { get { return m_original != null; } }
		public InspectionDetailCollection InspectionDetails { get { InspectionDetailCollection c = new InspectionDetailCollection { Inspection = CaseInspectionKey }; if (CaseInspectionKey > 1) c.Load(); return c; } }
		public AttachmentCollection InspectionAttachments { get { return new AttachmentCollection(); } }
		/// <summary>The code violations the inspection found, loaded when got.</summary>
		public ViolatedCodeCollection InspectionCodeViolations { get { ViolatedCodeCollection c = new ViolatedCodeCollection { Inspection = CaseInspectionKey }; if (CaseInspectionKey > 1) c.Load(); return c; } }
		/// <summary>The inspection's log entries, loaded when got.</summary>
		public LogCollection Logs { get { LogCollection c = new LogCollection { Inspection = CaseInspectionKey }; if (CaseInspectionKey > 1) c.Load(); return c; } }

		public override Result LoadByKey()
		{
			Result r = base.LoadByKey();
			m_original = r.IsSuccess && !r.IsNoDataFound ? (Inspection)Store.Copy(this, new Inspection()) : null;
			return r;
		}

		public new Result Load() { return LoadByKey(); }

		public override Result Add()
		{
			LastModifiedDateTime = DateTime.Now;
			return base.Add();
		}

		public override Result Update()
		{
			LastModifiedDateTime = DateTime.Now;
			return base.Update();
		}

		public object GetOriginalDataValue(string property) { return m_original == null ? null : PathBinder.GetPath(m_original, property); }

		/// <summary>Runs the type's schedule condition formula; an answer of no refuses the schedule.</summary>
		public Result CheckScheduleCondition()
		{
			if (InspectionType == null || InspectionType.ScheduleConditionFormula == null || InspectionType.ScheduleConditionFormula.HandlerKey <= 1) return Result.Success;
			object answer;
			Result r = ServerApplication.InvokeSpecificEvent(InspectionType.ScheduleConditionFormula.HandlerKey, UserInfo, out answer, Case, this);
			return answer is bool && !(bool)answer ? new Result(3507992, ResultSeverity.Error, InspectionType.Code + " cannot be scheduled.") : r;
		}

		public int GetOpenCodeViolationCount()
		{
			return Case == null ? 0 : Store.All<ViolatedCode>().Count(v => v.Case != null && v.Case.CaseKey == Case.CaseKey && v.IsOpen);
		}

		public Result RecordInspectionResult() { return RecordInspectionResult(null, null, null, false, false); }
		public Result RecordInspectionResult(IInspection reInspection, IViolatedCode complianceInfo) { return RecordInspectionResult(null, complianceInfo, reInspection, false, false); }

		/// <summary>Stores the result (taken from the template when given), schedules the re-inspection (one given a date or an assignee) and updates the case's open code violations.</summary>
		public Result RecordInspectionResult(IInspection template, IViolatedCode complianceInfo, IInspection reInspection, bool useDefault, bool closeStatus)
		{
			if (template != null)
			{
				InspectionResult = template.InspectionResult; InspectedBy = template.InspectedBy; ResultBy = Compare.Blank(template.ResultBy) ? ResultBy : template.ResultBy;
				StartDateTime = template.StartDateTime; CompletedDateTime = template.CompletedDateTime; ResultDateTime = template.ResultDateTime;
				InspectionHours = template.InspectionHours; IsPartial = template.IsPartial;
				OdometerStart = template.OdometerStart; OdometerStop = template.OdometerStop; SameTripInspection = template.SameTripInspection;
			}
			if (InspectionResult == null || Compare.Blank(InspectionResult.Code)) return new Result(3507001, ResultSeverity.Error, "A result code is required.");
			if (Store.Find(typeof(InspectionResult), InspectionResult.Code.Trim()) == null) return new Result(3507001, ResultSeverity.Error, "Invalid Inspection Result");
			if (ResultDateTime == NullDefault.DateTimeDefault) ResultDateTime = DateTime.Now;
			Result r = Update();
			if (r.IsSuccess && reInspection != null && Case != null && (reInspection.ScheduledDateTime != NullDefault.DateTimeDefault || reInspection.AssignedTo != null && !Compare.Blank(reInspection.AssignedTo.EmployeeID)
				&& (IsPartial || InspectionResult.ResultAction == CaseInspectionResultAction.ReSchedule || InspectionResult.ResultAction == CaseInspectionResultAction.CreateReinspection)))
			{
				// the re-inspection is a template: each recorded inspection schedules its own copy
				Inspection re = (Inspection)Store.Copy((ComponentBase)reInspection, new Inspection());
				re.CaseInspectionKey = 0;
				if (re.InspectionType == null || re.InspectionType.CaseInspTypeKey <= 1) re.InspectionType = InspectionType;
				r += Case.AddInspection(re);
				reInspection.CaseInspectionKey = re.CaseInspectionKey;
			}
			CodeComponent status = complianceInfo != null && complianceInfo.ViolationStatus != null && !Compare.Blank(complianceInfo.ViolationStatus.Code) ? complianceInfo.ViolationStatus
				: InspectionResult.AutoComplianceCodeViolationStatus != null && !Compare.Blank(InspectionResult.AutoComplianceCodeViolationStatus.Code) ? InspectionResult.AutoComplianceCodeViolationStatus : null;
			if (r.IsSuccess && status != null && Case != null)
				foreach (ViolatedCode v in Store.All<ViolatedCode>().Where(v => v.Case != null && v.Case.CaseKey == Case.CaseKey && v.IsOpen).ToList())
				{
					v.ViolationStatus = status;
					v.StatusDateTime = complianceInfo != null && complianceInfo.StatusDateTime != NullDefault.DateTimeDefault ? complianceInfo.StatusDateTime : DateTime.Now;
					if (complianceInfo != null && !string.IsNullOrEmpty(complianceInfo.Comments)) v.Comments = complianceInfo.Comments;
					r += v.Update();
				}
			return r;
		}
	}

	public class ViolatedCode : ComponentBase, IViolatedCode
	{
		public ViolatedCode() { ViolationStatus = new CodeComponent(); }
		protected override string KeyName { get { return "CaseInspectionCodeViolationKey"; } }
		public int CaseInspectionCodeViolationKey { get; set; }
		public ICase Case { get; set; }
		/// <summary>The inspection that found the violation.</summary>
		public int InspectionKey { get; set; }
		public string CodeViolationType { get; set; }
		public string Description { get; set; }
		public CodeComponent ViolationStatus { get; set; }
		public DateTime StatusDateTime { get; set; }
		public string Comments { get; set; }
		public bool IsOpen { get { return ViolationStatus == null || !new[] { "COMPLIED", "CLOSED" }.Contains((ViolationStatus.Code ?? "").Trim().ToUpperInvariant()); } }
	}

	public class InspectionDetailType : ComponentBase, IInspectionDetailType
	{
		protected override string KeyName { get { return "InspectionDetailTypeKey"; } }
		public int InspectionDetailTypeKey { get; set; }
		public string Description { get; set; }
		public string ClassName { get; set; }
		public int DisplayOrder { get; set; }
		public AccessItem AccessItem { get; set; }
		public IInspectionType InspectionType { get; set; }
		public FormulaHandler AddOnConditionFormula { get; set; }
	}

	public class InspectionDetail : ComponentBase, IInspectionDetail
	{
		protected override string KeyName { get { return "InspDetailKey"; } }
		public int InspDetailKey { get; set; }
		public IInspection Inspection { get; set; }
		public IInspectionDetailType InspectionDetailType { get; set; }
		public string Comments { get; set; }
		public string Description { get { return InspectionDetailType == null ? "" : InspectionDetailType.Description; } }
		public Result AddInspectionDetail()
		{
			if (InspectionDetailType != null) InspectionDetailType = Store.Get<InspectionDetailType>(InspectionDetailType.InspectionDetailTypeKey) ?? InspectionDetailType;
			return Add();
		}
		public Result UpdateInspectionDetail() { return Update(); }
		public Result RemoveAgencyChildren() { return Result.Success; }
	}

	public class CaseDetailType : ComponentBase
	{
		protected override string KeyName { get { return "CaseDetailTypeKey"; } }
		public int CaseDetailTypeKey { get; set; }
		public string Description { get; set; }
		public AccessItem AccessItem { get; set; }
	}

	public class CaseDetail : ComponentBase, ICaseDetail
	{
		protected override string KeyName { get { return "CaseDetailKey"; } }
		public int CaseDetailKey { get; set; }
		public ICase Case { get; set; }
		public CaseDetailType CaseDetailType { get; set; }
		public Result AddCaseDetail()
		{
			if (CaseDetailType != null) CaseDetailType = Store.Get<CaseDetailType>(CaseDetailType.CaseDetailTypeKey) ?? CaseDetailType;
			return Add();
		}
	}

	public class Log : ComponentBase, ILog
	{
		public Log() { Inspection = new Inspection(); Case = new Case(); StartedBy = new Employee(); StoppedBy = new Employee(); }
		protected override string KeyName { get { return "CaseEventLogKey"; } }
		public int CaseEventLogKey { get; set; }
		public IInspection Inspection { get; set; }
		public ICase Case { get; set; }
		public int InspectionDetailKey { get; set; }
		public Employee Employee { get; set; }
		public DateTime LogDateTime { get; set; }
		public string Description { get; set; }
		public string Comments { get; set; }
		/// <summary>An inspection log entry: its type, from (LogDateTime) and to times, total hours, and who started and stopped it.</summary>
		public string LogType { get; set; }
		public DateTime LogToDateTime { get; set; }
		public decimal TotalTime { get; set; }
		public Employee StartedBy { get; set; }
		public Employee StoppedBy { get; set; }
		public Result AddLog() { if (LogDateTime == NullDefault.DateTimeDefault) LogDateTime = DateTime.Now; CaseEventLogKey = 0; SetTotalTime(); return Add(); }
		public Result UpdateLog() { SetTotalTime(); return Update(); }
		/// <summary>A blank total time is the hours from the from time to the to time.</summary>
		private void SetTotalTime() { if (TotalTime == 0 && LogToDateTime > LogDateTime) TotalTime = Math.Round((decimal)(LogToDateTime - LogDateTime).TotalHours, 2); }
	}

	public class Constraint : ComponentBase, IConstraint
	{
		protected override string KeyName { get { return "ConstraintKey"; } }
		public int ConstraintKey { get; set; }
		public CDRConstraintControlEnum ConstraintControlType { get; set; }
		public ProcessState Milestone { get; set; }
		public CDRConstraintsEnum Setting { get; set; }

		/// <summary>Loads the first constraint that matches; none means not constrained.</summary>
		public Result Load(DBOperativeCollection where)
		{
			Constraint c = Store.All<Constraint>().FirstOrDefault(x => where.Matches(x));
			if (c == null) { Setting = CDRConstraintsEnum.NotConstrained; return Result.NoDataFound; }
			Store.Copy(c, this);
			return Result.Success;
		}
	}

	public class InspectionCollection : ComponentCollection<Inspection>, IInspectionCollection
	{
		public int CaseKey { get; set; }
		public override Result Load() { return Load(CaseKey > 1 ? Where<Inspection>(x => x.Case != null && x.Case.CaseKey == CaseKey) : null); }
		internal static DBOperativeCollection Where<T>(Func<T, bool> test) { DBOperativeCollection w = new DBOperativeCollection(); w.Add(test); return w; }
	}

	public class InspectionTypeCollection : ComponentCollection<InspectionType>, IInspectionTypeCollection {}
	public class InspectionResultCollection : ComponentCollection<InspectionResult>, IInspectionResultCollection {}
	public class InspectionResultGroupLinkCollection : ComponentCollection<InspectionResultGroupLink>, IInspectionResultGroupLinkCollection {}
	public class FilterGroupCollection : ComponentCollection<FilterGroup>, IFilterGroupCollection {}
	public class AttachmentCollection : ComponentCollection<CaseDetail> { public override Result Load() { return Result.Success; } }

	public class ViolatedCodeCollection : ComponentCollection<ViolatedCode>, IViolatedCodeCollection
	{
		public int Case { get; set; }
		public int Inspection { get; set; }
		public override Result Load()
		{
			return Load(InspectionCollection.Where<ViolatedCode>(v => (Case <= 1 || v.Case != null && v.Case.CaseKey == Case) && (Inspection <= 1 || v.InspectionKey == Inspection)));
		}
	}

	public class InspectionDetailCollection : ComponentCollection<InspectionDetail>
	{
		public int Inspection { get; set; }
		public override Result Load() { return Load(InspectionCollection.Where<InspectionDetail>(d => d.Inspection != null && d.Inspection.CaseInspectionKey == Inspection)); }
	}

	public class CaseDetailCollection : ComponentCollection<CaseDetail>
	{
		public int Case { get; set; }
		public override Result Load() { return Load(InspectionCollection.Where<CaseDetail>(d => d.Case != null && d.Case.CaseKey == Case)); }
	}

	public class LogCollection : ComponentCollection<Log>
	{
		public int Inspection { get; set; }
		public override Result Load() { return Load(InspectionCollection.Where<Log>(l => l.Inspection != null && l.Inspection.CaseInspectionKey == Inspection)); }
	}

	public class InspectionDetailLogCollection : ComponentCollection<Log>, IInspectionDetailLogCollection
	{
		public int InspectionDetail { get; set; }
		public override Result Load() { return Load(InspectionCollection.Where<Log>(l => l.InspectionDetailKey == InspectionDetail)); }
	}
}

namespace Welririx.Property
{
	/// <summary>Addresses belong to the Property module: the stand-in adds no address columns or tables.</summary>
	public class Address : Welririx.CDR.CodeEnforcement.SiteReference, IAddress
	{
		public Result GetSearchParams(string family, string commonId, DBOperativeCollection columns, object a, object b, bool c, bool d) { return Result.Success; }
		public Result AddTablesToSchema(SchemaLoader loader, string family, string commonId, ref CDBSchema schema) { return Result.Success; }
	}
}
