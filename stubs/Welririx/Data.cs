// Stand-in for the Welririx platform: where-clause operatives evaluated against the stored components by property path,
// and the query classes that return DataTables whose columns are the selected paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal, EQ = Equal, Equals = Equal, NotEquals, Less, LessThan = Less, LessEqual, LessThanClosed = LessEqual,
		Greater, GreaterThan = Greater, GreaterEqual, Like, In, NotInList, IsNull, IsNULL = IsNull, IsNotNull, OrderBy
	}

	public enum Concatinator { And, AND = And, Or, OR = Or }

	/// <summary>One condition on a path, or (with no operator) a selected column.</summary>
	public abstract class DBOperative
	{
		public abstract bool Matches(object root);
	}

	public class IDOperative : DBOperative
	{
		public IDOperative(string family, string tableId) { Family = family; TableID = tableId; }
		public string Family { get; private set; }
		public string TableID { get; private set; }
		public override bool Matches(object root) { return true; }
	}

	/// <summary>A free SQL condition: the stand-in reads "TABLE.COLUMN = 'value'" against the raw column names.</summary>
	public class IDOpFreeForm : DBOperative
	{
		public IDOpFreeForm(string sql) { Sql = sql; }
		public string Sql { get; private set; }
		public override bool Matches(object root)
		{
			string[] parts = Sql.Split(new[] { '=' }, 2);
			if (parts.Length < 2) return true;
			string col = parts[0].Trim();
			col = col.Substring(col.LastIndexOf('.') + 1);
			string path = Store.RawColumn(root, col);
			object v = path == null ? null : PathBinder.GetPath(root, path);
			return Compare.Eq(v, parts[1].Trim().Trim('\'').Replace("''", "'"));
		}
	}

	public class IDOperativeByCommonID : DBOperative
	{
		private bool m_hasOp;
		public IDOperativeByCommonID(string family, string commonId) { Family = family; QualifiedCommonID = commonId; }
		public IDOperativeByCommonID(string family, string commonId, ComparisonOperator op) : this(family, commonId, op, null) {}
		public IDOperativeByCommonID(string family, string commonId, ComparisonOperator op, object value)
		{
			Family = family; QualifiedCommonID = commonId; Operator = op; Value = value; m_hasOp = true;
		}

		public string Family { get; set; }
		public string QualifiedCommonID { get; set; }
		public ComparisonOperator Operator { get; set; }
		public object Value { get; set; }
		public bool IsCondition { get { return m_hasOp && Operator != ComparisonOperator.OrderBy; } }

		public override bool Matches(object root)
		{
			if (!IsCondition) return true;
			object v = PathBinder.GetPath(root, PathBinder.Relative(QualifiedCommonID));
			switch (Operator)
			{
				case ComparisonOperator.Equal: return Compare.Eq(v, Value);
				case ComparisonOperator.NotEquals: return Converter.CastToString(Value) == "null" ? !Compare.Blank(v) : !Compare.Eq(v, Value);
				case ComparisonOperator.IsNull: return Compare.Blank(v);
				case ComparisonOperator.IsNotNull: return !Compare.Blank(v);
				case ComparisonOperator.Like: return Compare.Like(v, Value);
				case ComparisonOperator.In: return ((IEnumerable)Value).Cast<object>().Any(x => Compare.Eq(v, x));
				case ComparisonOperator.NotInList: return !((IEnumerable)Value).Cast<object>().Any(x => Compare.Eq(v, x));
				default:
					if (Compare.Blank(v) || Compare.Blank(Value)) return false;
					int c = Compare.Order(v, Value);
					return Operator == ComparisonOperator.Less ? c < 0 : Operator == ComparisonOperator.LessEqual ? c <= 0
						: Operator == ComparisonOperator.Greater ? c > 0 : c >= 0;
			}
		}
	}

	/// <summary>A LINQ predicate on the component.</summary>
	public class IDOpPredicate<T> : DBOperative
	{
		private Func<T, bool> m_test;
		public IDOpPredicate(Func<T, bool> test) { m_test = test; }
		public override bool Matches(object root) { return root is T && m_test((T)root); }
	}

	/// <summary>A group of operatives joined by one concatenator (And, or Or).</summary>
	public class IDOpNestCollection : DBOperative
	{
		public IDOpNestCollection(DBOperativeCollection ops) : this(ops, Concatinator.Or) {}
		public IDOpNestCollection(DBOperativeCollection ops, Concatinator inner) { Operatives = ops; Inner = inner; }
		public IDOpNestCollection(DBOperativeCollection ops, Concatinator inner, Concatinator outer) : this(ops, inner) {}
		public DBOperativeCollection Operatives { get; private set; }
		public Concatinator Inner { get; private set; }
		public override bool Matches(object root)
		{
			IEnumerable<DBOperative> conds = Operatives.Conditions;
			if (!conds.Any()) return true;
			return Inner == Concatinator.Or ? conds.Any(o => o.Matches(root)) : conds.All(o => o.Matches(root));
		}
	}

	public class DBOperativeCollection : IEnumerable
	{
		private List<DBOperative> m_ops = new List<DBOperative>();
		public int Count { get { return m_ops.Count; } }
		public IDOperativeByCommonID this[int i] { get { return m_ops[i] as IDOperativeByCommonID; } }
		public void Add(DBOperative op) { m_ops.Add(op); }
		public void Add<T>(Func<T, bool> test) { m_ops.Add(new IDOpPredicate<T>(test)); }
		public void AddRange(DBOperativeCollection other) { if (other != null) m_ops.AddRange(other.m_ops); }
		public void RemoveAt(int i) { m_ops.RemoveAt(i); }
		public void Clear() { m_ops.Clear(); }
		public IEnumerator GetEnumerator() { return m_ops.GetEnumerator(); }
		internal IEnumerable<DBOperative> Conditions
		{
			get { return m_ops.Where(o => !(o is IDOperativeByCommonID) || ((IDOperativeByCommonID)o).IsCondition).Where(o => !(o is IDOperative)); }
		}
		public bool Matches(object root) { return Conditions.All(o => o.Matches(root)); }
		/// <summary>The selected paths (operatives without a condition).</summary>
		public IEnumerable<string> Columns { get { return m_ops.OfType<IDOperativeByCommonID>().Where(o => !o.IsCondition).Select(o => o.QualifiedCommonID); } }
	}

	/// <summary>Comparison rules of the stand-in: strings are compared trimmed, a blank is the same as null.</summary>
	public static class Compare
	{
		public static object Key(object v)
		{
			IComponentBase c = v as IComponentBase;
			return c != null ? c.PrimaryKey : v;
		}

		public static bool Blank(object v)
		{
			v = Key(v);
			return v == null || v is DBNull || v is string && ((string)v).Trim().Length == 0 || v is DateTime && (DateTime)v == NullDefault.DateTimeDefault;
		}

		public static bool Eq(object a, object b)
		{
			a = Key(a); b = Key(b);
			if (Blank(a) || Blank(b)) return Blank(a) && Blank(b);
			if (a is Enum || b is Enum) return string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase) || Convert.ToInt32(a is Enum ? a : b) == Converter.CastToInt(a is Enum ? b : a);
			return Order(a, b) == 0;
		}

		public static int Order(object a, object b)
		{
			a = Key(a); b = Key(b);
			if (a is DateTime || b is DateTime) return Converter.CastToDateTime(a).CompareTo(Converter.CastToDateTime(b));
			decimal x, y;
			if (!(a is string && b is string) && decimal.TryParse(Converter.CastToString(a), out x) && decimal.TryParse(Converter.CastToString(b), out y)) return x.CompareTo(y);
			if (a is bool || b is bool) return Converter.ToBoolean(a).CompareTo(Converter.ToBoolean(b));
			return string.Compare(Converter.CastToString(a).Trim(), Converter.CastToString(b).Trim(), StringComparison.OrdinalIgnoreCase);
		}

		public static bool Like(object v, object pattern)
		{
			string p = Converter.CastToString(pattern).Trim().Replace('*', '%');
			if (p.Length == 0 || p == "%") return true;
			string s = Converter.CastToString(Key(v)).Trim();
			string re = "^" + System.Text.RegularExpressions.Regex.Escape(p).Replace("%", ".*").Replace("_", ".") + (p.Contains("%") ? "$" : ".*$");
			return System.Text.RegularExpressions.Regex.IsMatch(s, re, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
	}

	/// <summary>Reads and writes property paths such as "Inspection.Case.CaseNumber" on components.</summary>
	public static class PathBinder
	{
		/// <summary>The path below the root component ("Inspection.Case.CaseNumber" gives "Case.CaseNumber").</summary>
		public static string Relative(string path)
		{
			int i = path.IndexOf('.');
			return i < 0 ? "" : path.Substring(i + 1);
		}

		public static object GetPath(object o, string path)
		{
			if (string.IsNullOrEmpty(path)) return o;
			foreach (string part in path.Split('.'))
			{
				if (o == null) return null;
				PropertyInfo p = FindProperty(o.GetType(), part);
				if (p == null) return null;
				o = p.GetValue(o, null);
			}
			return o;
		}

		private static PropertyInfo FindProperty(Type t, string name)
		{
			PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p != null) return p;
			foreach (Type i in t.GetInterfaces())
				if ((p = i.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)) != null) return p;
			return null;
		}

		/// <summary>Reads "CompId.Path" from a component list.</summary>
		public static bool TryGetPath(ComponentList list, string bind, out object value)
		{
			value = null;
			int i = bind.IndexOf('.');
			object root = list.GetByID(i < 0 ? bind : bind.Substring(0, i));
			if (root == null) return false;
			if (i < 0) { value = root; return true; }
			object parent = GetPath(root, ParentPath(bind.Substring(i + 1)));
			if (parent == null || FindProperty(parent.GetType(), LastPart(bind)) == null) return false;
			value = GetPath(root, bind.Substring(i + 1));
			return true;
		}

		private static string ParentPath(string path) { int i = path.LastIndexOf('.'); return i < 0 ? "" : path.Substring(0, i); }
		private static string LastPart(string path) { return path.Substring(path.LastIndexOf('.') + 1); }

		/// <summary>Writes a posted value into "CompId.Path", converting it to the property's type.</summary>
		public static bool SetPath(ComponentList list, string bind, object value)
		{
			int i = bind.IndexOf('.');
			if (i < 0) return false;
			object parent = GetPath(list.GetByID(bind.Substring(0, i)), ParentPath(bind.Substring(i + 1)));
			PropertyInfo p = parent == null ? null : FindProperty(parent.GetType(), LastPart(bind));
			if (p == null || !p.CanWrite) return false;
			object v;
			if (!TryConvert(value, p.PropertyType, out v)) return false;
			object old = p.GetValue(parent, null);
			p.SetValue(parent, v, null);
			ComponentBase referred = parent as ComponentBase;
			if (referred != null && referred != list.GetByID(bind.Substring(0, i)) && referred.IsKey(p.Name) && !Compare.Eq(old, v)) referred.Reload();
			return true;
		}

		public static bool TryConvert(object value, Type t, out object result)
		{
			result = null;
			string s = Converter.CastToString(value);
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			if (value != null && t.IsInstanceOfType(value)) { result = value; return true; }
			if (u == typeof(string)) { result = s; return true; }
			if (u == typeof(bool)) { result = Converter.ToBoolean(value); return true; }
			if (s.Trim().Length == 0)
			{
				if (u == typeof(DateTime)) { result = NullDefault.DateTimeDefault; return true; }
				if (t != u) return true;
				if (u == typeof(int)) { result = 0; return true; }
				if (u == typeof(decimal) || u == typeof(double)) { result = Convert.ChangeType(0, u); return true; }
				return false;
			}
			try
			{
				result = u.IsEnum ? Enum.Parse(u, s, true) : u == typeof(DateTime) ? DateTime.Parse(s) : Convert.ChangeType(s, u);
				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>A table of the items, one column per path (named by the path below the item's own name).</summary>
		public static DataTable ToTable(IEnumerable items, IEnumerable<string> paths)
		{
			DataTable t = new DataTable();
			List<string> cols = paths.Where(p => !string.IsNullOrEmpty(p)).Distinct().ToList();
			foreach (string c in cols) t.Columns.Add(c, typeof(object));
			foreach (object item in items)
			{
				object it = item is DictionaryEntry ? ((DictionaryEntry)item).Value : item;
				DataRow r = t.NewRow();
				foreach (string c in cols)
				{
					object v = Compare.Key(GetPath(it, Relative(c)));
					r[c] = v ?? (object)DBNull.Value;
				}
				t.Rows.Add(r);
			}
			return t;
		}

		public static DataTable ToTable(IEnumerable items, IEnumerable<Welririx.UI.Web.Controls.GridColumn> columns)
		{
			return ToTable(items, columns.Select(c => c.Bind));
		}
	}

	/// <summary>Runs a select of stored components: where-operatives, then one row per match with the selected paths and raw columns.</summary>
	public class DataSource
	{
		private string m_root;
		public Result Init(object schema, object provider) { m_root = schema as string ?? (schema is CDBSchema ? ((CDBSchema)schema).Root : null); return Result.Success; }

		public Result Select_AsSingleTable(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, out DataSetPager result)
		{
			string root = m_root ?? select.Columns.Select(c => c.Split('.')[0]).FirstOrDefault();
			result = new DataSetPager(Store.Select(root, select.Columns, where, order));
			return Result.Success;
		}
	}

	public class CDBSchema { public string Root { get; set; } }

	public class SchemaLoader
	{
		public Result GenerateSchemaByCommonID(string family, string path, out CDBSchema schema) { schema = new CDBSchema { Root = path.Split('.')[0] }; return Result.Success; }
		public Result AddToSchemaByCommonID(string family, string path, ref CDBSchema schema) { return Result.Success; }
	}

	public class SqlBuilder
	{
		private DBOperativeCollection m_where = new DBOperativeCollection();
		private DBOperativeCollection m_order = new DBOperativeCollection();
		private List<string> m_select = new List<string>();
		private string m_root;

		public SqlBuilder(object provider) {}
		public void InitializeQuery() { m_where = new DBOperativeCollection(); m_select.Clear(); m_root = null; }
		public void SetAllWhereOperatives(DBOperativeCollection where) { m_where = where; }
		public void AddTableToQuery(string family, string path) { if (m_root == null) m_root = path.Split('.')[0]; }
		public void AddSelectColumn(string family, string path) { m_select.Add(path); }
		public void AddOrderBy(string family, string path) { m_order.Add(new IDOperativeByCommonID(family, path)); }
		public Result ExecuteSql(out DataSetPager result)
		{
			result = new DataSetPager(Store.Select(m_root ?? m_select[0].Split('.')[0], m_select, m_where, m_order));
			return Result.Success;
		}
	}

	public class DataSetPager
	{
		public DataSetPager(DataTable table) { Tables = new List<Welririx.Core.Data.Paging.DataTablePager> { new Welririx.Core.Data.Paging.DataTablePager(table) }; }
		public List<Welririx.Core.Data.Paging.DataTablePager> Tables { get; private set; }
	}
}

namespace Welririx.Core.Data.Paging
{
	public class DataTablePager
	{
		public DataTablePager(DataTable table) { Table = table; }
		public DataTable Table { get; private set; }
		public DataRowCollection Rows { get { return Table.Rows; } }
		public DataColumnCollection Columns { get { return Table.Columns; } }
	}
}
