// Stand-in for the Welririx platform: results, conversions, the server application and the applet context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Welririx.Core
{
	public enum ReturnCode { Success = 0, NoDataFound = 1, ConstraintViolation = 2, Error = 3, DuplicateKey = 4 }
	public enum ResultSeverity { Success, Information, Warning, Error, FatalError }
	public enum ResCodes { LocalStringLoadError = 1001 }

	/// <summary>Outcome of an operation: a code, a severity and the messages gathered on the way.</summary>
	public class Result
	{
		public static Result Success { get { return new Result(ReturnCode.Success); } }
		public static Result NoDataFound { get { return new Result(ReturnCode.NoDataFound); } }

		private long m_code;
		private ResultSeverity m_severity;
		private string m_message = "";

		public Result() {}
		public Result(ReturnCode code) { m_code = (long)code; m_severity = Sev(m_code); }
		public Result(ResCodes code) { m_code = (long)code; m_severity = ResultSeverity.Error; m_message = code.ToString(); }
		public Result(long code, ResultSeverity severity, string message) { m_code = code; m_severity = severity; m_message = message ?? ""; }
		public Result(object source, long code, ResultSeverity severity, string message) : this(code, severity, message) {}
		public Result(long code, ResultSeverity severity, string message, Exception e) : this(code, severity, message + (e == null ? "" : ": " + e.Message)) {}

		private static ResultSeverity Sev(long code)
		{
			return code == (long)ReturnCode.Success ? ResultSeverity.Success : code == (long)ReturnCode.NoDataFound ? ResultSeverity.Information : ResultSeverity.Error;
		}

		public ResultCodeValue Code { get { return new ResultCodeValue(m_code); } }
		public string Description { get { return m_message; } }
		public long ResultCode { get { return m_code; } }
		public ResultSeverity Severity { get { return m_severity; } }
		public string Message { get { return m_message; } }
		/// <summary>No data found is a success too (the project's code tests "IsSuccess &amp;&amp; IsNoDataFound").</summary>
		public bool IsSuccess { get { return m_severity == ResultSeverity.Success || m_severity == ResultSeverity.Information && (m_code == (long)ReturnCode.Success || IsNoDataFound); } }
		public bool HasFailed { get { return m_severity == ResultSeverity.Error || m_severity == ResultSeverity.FatalError; } }
		public bool IsNoDataFound { get { return m_code == (long)ReturnCode.NoDataFound; } }

		/// <summary>The worse of the two results wins; messages are joined.</summary>
		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b;
			if (b == null) return a;
			Result worse = b.m_severity > a.m_severity || a.IsSuccess && !b.IsSuccess ? b : a;
			return new Result(worse.m_code, worse.m_severity, a.m_message.Length > 0 && b.m_message.Length > 0 && a.m_message != b.m_message ? a.m_message + "\n" + b.m_message : a.m_message + b.m_message);
		}

		public override string ToString() { return m_code + " " + m_message; }
	}

	/// <summary>A result's code, comparable with a ReturnCode or a number.</summary>
	public struct ResultCodeValue
	{
		private long m_value;
		public ResultCodeValue(long value) { m_value = value; }
		public static implicit operator long(ResultCodeValue c) { return c.m_value; }
		public static bool operator ==(ResultCodeValue a, ReturnCode b) { return a.m_value == (long)b; }
		public static bool operator !=(ResultCodeValue a, ReturnCode b) { return a.m_value != (long)b; }
		public static bool operator ==(ResultCodeValue a, long b) { return a.m_value == b; }
		public static bool operator !=(ResultCodeValue a, long b) { return a.m_value != b; }
		public override bool Equals(object o) { return o != null && Convert.ToInt64(o is ResultCodeValue ? ((ResultCodeValue)o).m_value : o) == m_value; }
		public override int GetHashCode() { return m_value.GetHashCode(); }
		public override string ToString() { return m_value.ToString(); }
	}

	public static class Converter
	{
		public static string CastToString(object o)
		{
			if (o == null || o is DBNull) return "";
			if (o is DateTime) return ((DateTime)o) == DateTime.MinValue ? "" : ((DateTime)o).ToString("MM/dd/yyyy HH:mm");
			return o.ToString();
		}

		public static int CastToInt(object o)
		{
			if (o == null || o is DBNull) return 0;
			if (o is int) return (int)o;
			if (o is bool) return (bool)o ? 1 : 0;
			int i;
			string s = o.ToString().Trim();
			if (int.TryParse(s, out i)) return i;
			decimal d;
			return decimal.TryParse(s, out d) ? (int)d : 0;
		}

		public static bool ToBoolean(object o)
		{
			if (o == null || o is DBNull) return false;
			if (o is bool) return (bool)o;
			string s = o.ToString().Trim().ToUpperInvariant();
			return s == "Y" || s == "TRUE" || s == "1" || s == "ON";
		}

		public static DateTime CastToDateTime(object o)
		{
			if (o is DateTime) return (DateTime)o;
			DateTime d;
			return o != null && DateTime.TryParse(o.ToString(), out d) ? d : Welririx.Core.Business.NullDefault.DateTimeDefault;
		}
	}

	/// <summary>Full class names of components and applets: "Family.Name.Component".</summary>
	public static class Moniker
	{
		public static string GetFamilyName(string moniker)
		{
			int i = moniker == null ? -1 : moniker.LastIndexOf('.');
			return i < 0 ? "" : moniker.Substring(0, i);
		}

		public static string GetCompName(string moniker)
		{
			int i = moniker == null ? -1 : moniker.LastIndexOf('.');
			return i < 0 ? moniker : moniker.Substring(i + 1);
		}
	}

	/// <summary>The context of one applet instance: its id, the session, the page and the posted values.</summary>
	public class Context
	{
		private Hashtable m_controlValues = new Hashtable();

		public Context(string instanceId) { InstanceId = instanceId; }
		public static Welririx.Core.AccessControl.AccessUser CurrentUser { get { return Welririx.Core.AccessControl.AccessUser.Current; } }

		public string InstanceId { get; set; }
		public string SourceID { get; set; }
		public System.Web.UI.Page Page { get; set; }
		public IDictionary ControlValues { get { return m_controlValues; } }

		public System.Web.SessionState.HttpSessionState Session
		{
			get { return HttpContext.Current == null ? null : HttpContext.Current.Session; }
		}
	}

	/// <summary>Components of an applet, by id.</summary>
	public class ComponentList : IEnumerable
	{
		private List<DictionaryEntry> m_items = new List<DictionaryEntry>();

		public int Count { get { return m_items.Count; } }

		public void Add(object comp, string id)
		{
			Remove(id);
			m_items.Add(new DictionaryEntry(id, comp));
		}

		public void Add(string moniker, string id)
		{
			Add(ServerApplication.NewComponent(moniker, null, null), id);
		}

		public void Remove(string id) { m_items.RemoveAll(e => (string)e.Key == id); }
		public Result Clear() { m_items.Clear(); return Result.Success; }

		public object GetByID(string id)
		{
			foreach (DictionaryEntry e in m_items)
				if ((string)e.Key == id) return e.Value;
			return null;
		}

		public T GetById<T>(string id) { return (T)GetByID(id); }

		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}
