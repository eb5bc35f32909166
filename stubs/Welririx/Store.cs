// Stand-in for the Welririx platform: the in-memory store behind the business components, and their common base.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public static class NullDefault
	{
		public static string StringDefault { get { return ""; } }
		public static DateTime DateTimeDefault { get { return DateTime.MinValue; } }
		public static int IntDefault { get { return 0; } }
	}

	public interface IComponentBase
	{
		object PrimaryKey { get; set; }
	}

	public interface IComponent : IComponentBase
	{
		UserInfo UserInfo { get; }
		Result LoadByKey();
		Result LoadByID();
		Result Update();
	}

	/// <summary>
	/// A business component: a plain object whose stored copy lives in the store under its key.
	/// LoadByKey copies the stored values in; Update and Add copy them back.
	/// </summary>
	public abstract class ComponentBase : IComponent, IReadOnlyComponent
	{
		/// <summary>A new component holds blank components and empty strings, as the platform's do.</summary>
		protected ComponentBase()
		{
			foreach (PropertyInfo p in Store.Fields(GetType()))
				if (Store.IsComponent(p.PropertyType)) p.SetValue(this, ServerApplication.NewComponent(p.PropertyType, null), null);
				else if (p.PropertyType == typeof(string)) p.SetValue(this, p.Name == KeyName ? " " : NullDefault.StringDefault, null);
		}

		private UserInfo m_userInfo;
		public UserInfo UserInfo { get { return m_userInfo ?? new UserInfo(AccessUser.Current); } set { m_userInfo = value; } }
		public bool ProcessCollectionsRecursively { get; set; }
		/// <summary>The property that holds the key.</summary>
		protected abstract string KeyName { get; }

		public object PrimaryKey
		{
			get { return GetType().GetProperty(KeyName).GetValue(this, null); }
			set
			{
				PropertyInfo p = GetType().GetProperty(KeyName);
				object v;
				if (PathBinder.TryConvert(value, p.PropertyType, out v)) p.SetValue(this, v, null);
			}
		}

		public virtual Result LoadByKey()
		{
			ComponentBase stored = Store.Find(GetType(), PrimaryKey);
			if (stored == null) return Result.NoDataFound;
			Store.Copy(stored, this);
			return Result.Success;
		}

		public virtual Result LoadByID() { return LoadByKey(); }
		/// <summary>The property users know the component by (its key unless the class says otherwise).</summary>
		public virtual string IDName { get { return KeyName; } }

		/// <summary>A referred component whose key or ID a control sets is read from the store, or emptied but for that value when there is none.</summary>
		public Result LookUp(string property)
		{
			if (property != KeyName && property != IDName) return Result.Success;
			PropertyInfo p = GetType().GetProperty(property);
			object id = p.GetValue(this, null);
			Result r = property == KeyName ? LoadByKey() : LoadByID();
			if (r.IsSuccess && !r.IsNoDataFound) return r;
			Store.Copy((ComponentBase)ServerApplication.NewComponent(GetType(), UserInfo), this);
			p.SetValue(this, id, null);
			return r;
		}
		public Result Load() { return LoadByKey(); }

		public virtual Result Update()
		{
			ComponentBase stored = Store.Find(GetType(), PrimaryKey);
			if (stored == null) return Add();
			Store.Copy(this, stored);
			return Result.Success;
		}

		public virtual Result Add()
		{
			Store.Insert(this);
			return Result.Success;
		}

		public virtual Result Delete()
		{
			return Store.Remove(this) ? Result.Success : Result.NoDataFound;
		}

		/// <summary>Empties the values; a component referred to is replaced by an empty one of its class.</summary>
		public Result Clear()
		{
			foreach (PropertyInfo p in Store.Fields(GetType()))
				p.SetValue(this, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : p.PropertyType == typeof(string) ? " "
					: Store.IsComponent(p.PropertyType) ? ServerApplication.NewComponent(p.PropertyType, null) : null, null);
			return Result.Success;
		}

		public Result BeginTransaction() { return Result.Success; }
		public Result CommitTransaction() { return Result.Success; }
		public Result RollBackTransaction() { return Result.Success; }
		public ComponentBase Clone() { return (ComponentBase)MemberwiseClone(); }
	}

	/// <summary>A collection of components loaded from the store by where-operatives.</summary>
	public abstract class ComponentCollection<T> : IEnumerable where T : ComponentBase
	{
		protected List<T> m_items = new List<T>();
		public UserInfo UserInfo { get; set; }
		public int Count { get { return m_items.Count; } }
		public T this[int i] { get { return m_items[i]; } }

		public virtual Result Load() { return Load((DBOperativeCollection)null); }
		public Result Load(DBOperativeCollection where) { return Load(null, where, null); }
		public Result Load(DBOperativeCollection from, DBOperativeCollection where) { return Load(from, where, null); }
		public virtual Result Load(DBOperativeCollection from, DBOperativeCollection where, DBOperativeCollection order)
		{
			m_items = Store.All<T>().Where(x => where == null || where.Matches(x)).Select(x => (T)Store.Copy(x, (T)x.Clone())).ToList();
			return m_items.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		public Result Add(object item) { m_items.Add((T)item); return Result.Success; }
		public Result Remove(object item) { m_items.Remove((T)item); return Result.Success; }
		public Result Clear() { m_items.Clear(); return Result.Success; }
		public Result Update() { Result r = Result.Success; foreach (T t in m_items) r += t.Update(); return r; }

		public bool FindByKey<TItem>(object key, ref TItem found)
		{
			T t = m_items.FirstOrDefault(x => Compare.Eq(x.PrimaryKey, key));
			if (t == null) return false;
			found = (TItem)(object)t;
			return true;
		}

		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}

namespace Welririx.Core
{
	using Welririx.Core.Business;

	/// <summary>
	/// The in-memory store: one list of components per class, keys assigned on insert. The seed data
	/// (the *.txt files of App_Data/seed beside the site, then the extra rows of the file or folder WELRIRIX_SEED names) fills it at the first use.
	/// </summary>
	public static class Store
	{
		private static Dictionary<Type, List<ComponentBase>> s_tables;
		private static Dictionary<Type, int> s_next = new Dictionary<Type, int>();
		private static readonly object s_lock = new object();
		public static string SeedPath { get; set; }
		public static Dictionary<int, string> AccessPaths { get; } = new Dictionary<int, string>();
		public static string DemoEmployee { get; set; }
		public static List<string> DemoRights { get; } = new List<string>();
		/// <summary>The other users of the seed data (employee, rights): later "User" lines.</summary>
		public static Dictionary<string, string[]> Users { get; } = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

		private static Dictionary<Type, List<ComponentBase>> Tables
		{
			get
			{
				lock (s_lock)
				{
					if (s_tables == null)
					{
						s_tables = new Dictionary<Type, List<ComponentBase>>();
						string site = SeedPath ?? (System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.Server.MapPath("~/App_Data/seed") : null);
						foreach (string path in new[] { site, Environment.GetEnvironmentVariable("WELRIRIX_SEED") })
						{
							if (path != null && Directory.Exists(path)) foreach (string f in Directory.GetFiles(path, "*.txt").OrderBy(f => f, StringComparer.Ordinal)) Seed.Load(f);
							else if (path != null && File.Exists(path)) Seed.Load(path);
						}
					}
					return s_tables;
				}
			}
		}

		/// <summary>Empties the store (tests arrange their own data).</summary>
		public static void Reset()
		{
			lock (s_lock) { s_tables = new Dictionary<Type, List<ComponentBase>>(); s_next.Clear(); AccessPaths.Clear(); DemoRights.Clear(); Users.Clear(); DemoEmployee = null; }
		}

		private static Type Root(Type t)
		{
			while (t.BaseType != null && t.BaseType != typeof(ComponentBase) && !t.BaseType.IsAbstract) t = t.BaseType;
			return t;
		}

		private static List<ComponentBase> Table(Type t)
		{
			List<ComponentBase> list;
			if (!Tables.TryGetValue(Root(t), out list)) Tables[Root(t)] = list = new List<ComponentBase>();
			return list;
		}

		public static IEnumerable<T> All<T>() where T : ComponentBase { return Table(typeof(T)).Cast<T>().ToList(); }
		public static IEnumerable<ComponentBase> All(Type t) { return Table(t).ToList(); }

		public static ComponentBase Find(Type t, object key)
		{
			if (Compare.Blank(key)) return null;
			return Table(t).FirstOrDefault(c => Compare.Eq(c.PrimaryKey, key));
		}

		public static T Get<T>(object key) where T : ComponentBase
		{
			ComponentBase c = Find(typeof(T), key);
			return c == null ? null : (T)Copy(c, c.Clone());
		}

		/// <summary>Stores a copy; an int key of 1 or less gets the next free key.</summary>
		public static void Insert(ComponentBase c)
		{
			List<ComponentBase> table = Table(c.GetType());
			object key = c.PrimaryKey;
			if (key is int && (int)key <= 1 || Compare.Blank(key))
			{
				Type r = Root(c.GetType());
				int next;
				s_next.TryGetValue(r, out next);
				next = Math.Max(next, table.Select(x => x.PrimaryKey).OfType<int>().DefaultIfEmpty(1).Max()) + 1;
				s_next[r] = next;
				c.PrimaryKey = next;
			}
			table.RemoveAll(x => Compare.Eq(x.PrimaryKey, c.PrimaryKey));
			table.Add(Copy(c, c.Clone()));
		}

		public static bool Remove(ComponentBase c)
		{
			return Table(c.GetType()).RemoveAll(x => Compare.Eq(x.PrimaryKey, c.PrimaryKey)) > 0;
		}

		public static bool IsComponent(Type t)
		{
			return typeof(ComponentBase).IsAssignableFrom(t) || t.IsInterface && t.Namespace != null && t.Namespace.StartsWith("Welririx") && typeof(IComponent).IsAssignableFrom(t) || t == typeof(Welririx.Resources.IEmployee);
		}

		/// <summary>The value properties of a component type (components referred to are kept by reference to a copy).</summary>
		public static IEnumerable<PropertyInfo> Fields(Type t)
		{
			return t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != "UserInfo" && p.Name != "PrimaryKey");
		}

		/// <summary>Copies the stored values of one component onto another of the same class; referred components are copied too.</summary>
		public static ComponentBase Copy(ComponentBase from, ComponentBase to)
		{
			foreach (PropertyInfo p in Fields(from.GetType()))
			{
				object v = p.GetValue(from, null);
				ComponentBase cv = v as ComponentBase;
				if (cv != null)
				{
					ComponentBase fresh = Find(cv.GetType(), cv.PrimaryKey);
					v = fresh != null && fresh != cv ? Copy(fresh, fresh.Clone()) : cv.Clone();
				}
				p.SetValue(to, v, null);
			}
			return Fill(to);
		}

		/// <summary>A component's references are never null: each unset one gets an empty component (two levels deep).</summary>
		public static ComponentBase Fill(ComponentBase c) { return Fill(c, 2); }

		private static ComponentBase Fill(ComponentBase c, int depth)
		{
			if (c == null || depth == 0) return c;
			foreach (PropertyInfo p in Fields(c.GetType()))
			{
				Type t = ComponentType(p.PropertyType);
				if (t == null || p.GetValue(c, null) != null) continue;
				ComponentBase e = (ComponentBase)Activator.CreateInstance(t);
				e.UserInfo = c.UserInfo;
				e.Clear();
				p.SetValue(c, Fill(e, depth - 1), null);
			}
			return c;
		}

		private static readonly Dictionary<Type, Type> s_compTypes = new Dictionary<Type, Type>();

		/// <summary>The component class a property of this type holds (null when it holds no component).</summary>
		private static Type ComponentType(Type t)
		{
			lock (s_compTypes)
			{
				Type c;
				if (!s_compTypes.TryGetValue(t, out c))
					s_compTypes[t] = c = typeof(ComponentBase).IsAssignableFrom(t) ? (t.IsAbstract ? null : t) : !t.IsInterface ? null
						: typeof(Store).Assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && t.IsAssignableFrom(x) && typeof(ComponentBase).IsAssignableFrom(x)).OrderBy(x => x.Name == t.Name.Substring(1) ? 0 : 1).FirstOrDefault();
				return c;
			}
		}

		public static string AccessPath(int id) { string p; return AccessPaths.TryGetValue(id, out p) ? p : null; }
		public static int AccessId(string path) { return AccessPaths.Where(kv => kv.Value == path).Select(kv => kv.Key).FirstOrDefault(); }

		public static AccessUser DemoUser()
		{
			_ = Tables;
			return new AccessUser(DemoEmployee ?? "DEMO", DemoRights.Count == 0 ? new[] { "CDR" } : DemoRights.ToArray());
		}

		/// <summary>The raw column names the project's code reads from query rows, as paths below the root component.</summary>
		private static readonly Dictionary<string, string> s_raw = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "INSPTYPE", "InspectionType.Code" }, { "CASETYPE", "Case.CaseType.CaseType" }, { "CASEINFOSTATUS", "Case.CaseInfoStatus.Code" },
			{ "INSPDETAILTYPEKEY", "InspectionDetailTypeKey" }, { "ACCESSID", "AccessItem.AccessId" }, { "RESULT", "InspectionResult.Code" },
			{ "CASEINSPKEY", "CaseInspectionKey" }, { "CODE", "Code" },
		};

		public static string RawColumn(object root, string column)
		{
			string path;
			return s_raw.TryGetValue(column, out path) ? path : null;
		}

		/// <summary>Whether the path below the type ends in a text property (a blank text column reads " ", as a char column does).</summary>
		private static bool IsStringPath(Type t, string path)
		{
			foreach (string part in path.Split('.'))
			{
				PropertyInfo p = t == null ? null : t.GetProperty(part) ?? t.GetInterfaces().Select(i => i.GetProperty(part)).FirstOrDefault(x => x != null);
				if (p == null) return false;
				t = p.PropertyType;
			}
			return t == typeof(string);
		}

		/// <summary>The component class of that name.</summary>
		public static Type ComponentType(string name) { return typeof(Store).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && typeof(ComponentBase).IsAssignableFrom(x)); }

		/// <summary>Selects the components named by the root whose values pass the where-operatives.</summary>
		public static DataTable Select(string root, IEnumerable<string> columns, DBOperativeCollection where, DBOperativeCollection order)
		{
			Type t = ComponentType(root);
			IEnumerable<ComponentBase> rows = t == null ? new ComponentBase[0] : All(t).Where(c => where == null || where.Matches(c));
			if (order != null)
				foreach (string o in order.Columns.Reverse())
					rows = rows.OrderBy(c => Converter.CastToString(Compare.Key(PathBinder.GetPath(c, PathBinder.Relative(o)))));
			List<string> cols = columns.ToList();
			DataTable table = PathBinder.ToTable(rows.ToList(), cols);
			foreach (var raw in s_raw)
				if (!table.Columns.Contains(raw.Key))
				{
					table.Columns.Add(raw.Key, typeof(object));
					int i = 0;
					foreach (ComponentBase c in rows)
					{
						object v = Compare.Key(PathBinder.GetPath(c, raw.Value.StartsWith(root + ".") ? raw.Value.Substring(root.Length + 1) : raw.Value));
						table.Rows[i++][raw.Key] = v ?? (IsStringPath(t, raw.Value) ? (object)" " : DBNull.Value);
					}
				}
			return table;
		}
	}
}

namespace Welririx.Core
{
	using Welririx.Core.Business;

	/// <summary>
	/// Reads a seed data file into the store. Each line is "Class|Property=value|...": a property that holds a
	/// component takes its key; "Access|id=path" names access items; "User|employee|right|right..." is the demo user.
	/// </summary>
	public static class Seed
	{
		public static void Load(string path)
		{
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = line.Split('|');
				if (parts[0] == "User" && Store.DemoEmployee != null && Store.DemoEmployee != parts[1]) { Store.Users[parts[1]] = parts.Skip(2).ToArray(); continue; }
				if (parts[0] == "User") { Store.DemoEmployee = parts[1]; Store.DemoRights.AddRange(parts.Skip(2)); continue; }
				if (parts[0] == "Access") { foreach (string a in parts.Skip(1)) { int i = a.IndexOf('='); Store.AccessPaths[int.Parse(a.Substring(0, i))] = a.Substring(i + 1); } continue; }
				Type t = typeof(Store).Assembly.GetTypes().First(x => x.Name == parts[0] && typeof(ComponentBase).IsAssignableFrom(x));
				ComponentBase c = (ComponentBase)Activator.CreateInstance(t);
				foreach (string a in parts.Skip(1))
				{
					int i = a.IndexOf('=');
					Set(c, a.Substring(0, i), a.Substring(i + 1));
				}
				Store.Insert(c);
			}
		}

		public static void Set(object c, string name, string value)
		{
			PropertyInfo p = c.GetType().GetProperty(name);
			Type pt = p.PropertyType;
			if (typeof(ComponentBase).IsAssignableFrom(pt) || pt.IsInterface)
			{
				ComponentBase r = (ComponentBase)ServerApplication.NewComponent(pt, null);
				r.PrimaryKey = value;
				ComponentBase stored = Store.Find(r.GetType(), r.PrimaryKey);
				p.SetValue(c, stored != null ? Store.Copy(stored, stored.Clone()) : r, null);
				return;
			}
			object v;
			if (PathBinder.TryConvert(value, pt, out v)) p.SetValue(c, v, null);
		}
	}
}
