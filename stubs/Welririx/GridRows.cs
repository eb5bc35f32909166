// Stand-in for the Welririx platform: storing a grid's added, edited and deleted rows, and the components start links name by key.
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The work of ChildVisualApplet's AddGridRows, UpdateGridRows and DeleteGridRows: each row is a component of the
	/// collection the grid is bound to; its cells are written into the paths below the component (a column of a referred
	/// component's key sets the reference; its other columns only show it) and the component is stored.
	/// </summary>
	internal static class GridRows
	{
		#region Rows
		public static Result Add(VisualApplet applet, GridState gs)
		{
			Type t = ItemType(applet, gs, null);
			if (t == null) return new Result(100L, ResultSeverity.Error, "The grid is bound to no component collection.");
			Result r = Result.Success;
			foreach (GridState.GridRow row in gs.AddedRows)
			{
				ComponentBase c = (ComponentBase)ServerApplication.NewComponent(t, applet.CurrentUser);
				Result set = Write(c, row);
				if (!set.IsSuccess) { r += set; continue; }
				if (!Compare.Blank(c.PrimaryKey) && Store.Find(t, c.PrimaryKey) != null)
				{
					r += new Result((long)ReturnCode.DuplicateKey, ResultSeverity.Error, Converter.CastToString(c.PrimaryKey) + " already exists.");
					continue;
				}
				r += c.Add();
				Keep(applet, gs, null, c);
				Show(gs, c, -1);
			}
			return r;
		}

		public static Result Update(VisualApplet applet, GridState gs)
		{
			Type t = ItemType(applet, gs, null);
			if (t == null) return new Result(100L, ResultSeverity.Error, "The grid is bound to no component collection.");
			Result r = Result.Success;
			foreach (GridState.GridRow row in gs.UpdatedRows)
			{
				ComponentBase c = (ComponentBase)ServerApplication.NewComponent(t, applet.CurrentUser);
				c.PrimaryKey = row.Key;
				if (!c.LoadByKey().IsSuccess) { r += new Result((long)ReturnCode.NoDataFound, ResultSeverity.Error, Converter.CastToString(row.Key) + " no longer exists."); continue; }
				Result set = Write(c, row);
				if (!set.IsSuccess) { r += set; continue; }
				if (!Compare.Eq(c.PrimaryKey, row.Key))
				{
					if (Store.Find(t, c.PrimaryKey) != null) { r += new Result((long)ReturnCode.DuplicateKey, ResultSeverity.Error, Converter.CastToString(c.PrimaryKey) + " already exists."); continue; }
					ComponentBase old = (ComponentBase)ServerApplication.NewComponent(t, applet.CurrentUser);
					old.PrimaryKey = row.Key;
					old.Delete();
				}
				r += c.Update();
				Keep(applet, gs, row.Key, c);
				row.Dirty = false;
				Show(gs, c, gs.Rows.IndexOf(row));
			}
			return r;
		}

		public static Result Delete(VisualApplet applet, GridState gs, string comp)
		{
			Type t = ItemType(applet, gs, comp);
			if (t == null) return new Result(100L, ResultSeverity.Error, "The grid is bound to no component collection.");
			Result r = Result.Success;
			foreach (object key in gs.DeletedKeys)
			{
				ComponentBase c = (ComponentBase)ServerApplication.NewComponent(t, applet.CurrentUser);
				c.PrimaryKey = key;
				r += c.Delete();
				Keep(applet, gs, key, null);
			}
			gs.RemoveRows(gs.DeletedKeys);
			return r;
		}
		#endregion

		#region Helpers
		/// <summary>The component class of the rows: the item class of the collection the grid (or comp) names.</summary>
		private static Type ItemType(VisualApplet applet, GridState gs, string comp)
		{
			if (comp == null && gs.Grid != null && !string.IsNullOrEmpty(gs.Grid.Bind)) comp = gs.Grid.Bind.Split('.')[0];
			object coll = comp == null ? null : applet.CompList.GetByID(comp);
			if (!(coll is IEnumerable) && gs.Grid != null && !string.IsNullOrEmpty(gs.Grid.Bind)) PathBinder.TryGetPath(applet.CompList, gs.Grid.Bind, out coll);
			for (Type b = coll == null ? null : coll.GetType(); b != null; b = b.BaseType)
				if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(ComponentCollection<>)) return b.GetGenericArguments()[0];
			return null;
		}

		private static string KeyName(ComponentBase c)
		{
			return (string)typeof(ComponentBase).GetProperty("KeyName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c, null);
		}

		/// <summary>Writes the row's cells into the component.</summary>
		private static Result Write(ComponentBase c, GridState.GridRow row)
		{
			foreach (GridState.GridCell cell in row.Cells)
			{
				if (string.IsNullOrEmpty(cell.Column.Bind) || cell.Column.Bind.IndexOf('.') < 0) continue;
				string[] path = PathBinder.Relative(cell.Column.Bind).Split('.');
				object target = c;
				for (int i = 0; i < path.Length - 1 && target != null; i++)
				{
					PropertyInfo p = target.GetType().GetProperty(path[i]);
					if (p == null) { target = null; break; }
					if (i == path.Length - 2 && p.CanWrite && (typeof(ComponentBase).IsAssignableFrom(p.PropertyType) || p.PropertyType.IsInterface))
					{
						SetReference(target, p, path[i + 1], cell.Value);
						target = null;
						break;
					}
					target = p.GetValue(target, null);
				}
				if (target == null) continue;
				PropertyInfo last = target.GetType().GetProperty(path[path.Length - 1]);
				if (last == null || !last.CanWrite) continue;
				object v;
				if (last.PropertyType.IsEnum && Compare.Blank(cell.Value)) v = Activator.CreateInstance(last.PropertyType);
				else if (!PathBinder.TryConvert(cell.Value, last.PropertyType, out v))
					return new Result((long)ReturnCode.Error, ResultSeverity.Error, Converter.CastToString(cell.Value) + " is not a valid " + (cell.Column.ID ?? last.Name) + ".");
				last.SetValue(target, v, null);
			}
			return Result.Success;
		}

		/// <summary>A column of a referred component: its key column sets the reference (blank clears it); the others only show it.</summary>
		private static void SetReference(object owner, PropertyInfo p, string property, object value)
		{
			ComponentBase r = (ComponentBase)ServerApplication.NewComponent(p.PropertyType, null);
			if (!string.Equals(KeyName(r), property, StringComparison.OrdinalIgnoreCase)) return;
			if (Compare.Blank(value) || Converter.CastToString(value).Trim() == "0") { p.SetValue(owner, null, null); return; }
			r.PrimaryKey = Converter.CastToString(value).Trim();
			ComponentBase stored = Store.Find(r.GetType(), r.PrimaryKey);
			p.SetValue(owner, stored != null ? Store.Copy(stored, stored.Clone()) : r, null);
		}

		/// <summary>Keeps the collection the grid is bound to in step: drops the item of the old key, adds the stored component.</summary>
		private static void Keep(VisualApplet applet, GridState gs, object oldKey, ComponentBase c)
		{
			object coll = gs.Grid == null || string.IsNullOrEmpty(gs.Grid.Bind) ? null : applet.CompList.GetByID(gs.Grid.Bind.Split('.')[0]);
			if (!(coll is IEnumerable)) return;
			MethodInfo remove = coll.GetType().GetMethod("Remove", new[] { typeof(object) }), add = coll.GetType().GetMethod("Add", new[] { typeof(object) });
			if (remove == null || add == null) return;
			if (oldKey != null)
				foreach (ComponentBase item in ((IEnumerable)coll).Cast<object>().OfType<ComponentBase>().Where(x => Compare.Eq(x.PrimaryKey, oldKey)).ToList()) remove.Invoke(coll, new object[] { item });
			ComponentBase stored = c == null ? null : Store.Find(c.GetType(), c.PrimaryKey);
			if (stored != null) add.Invoke(coll, new object[] { Store.Copy(stored, stored.Clone()) });
		}

		/// <summary>Shows the stored component in the grid: replaces the row at index, or adds it.</summary>
		private static void Show(GridState gs, ComponentBase c, int index)
		{
			if (gs.Grid == null) return;
			Func<DataTable> source = gs.Source;
			ComponentBase stored = Store.Find(c.GetType(), c.PrimaryKey);
			gs.AddData(PathBinder.ToTable(new[] { stored ?? c }, gs.Grid.AllColumns), true);
			gs.Source = source;
			if (index < 0 || index >= gs.Rows.Count - 1) return;
			GridState.GridRow fresh = gs.Rows[gs.Rows.Count - 1];
			gs.Rows.RemoveAt(gs.Rows.Count - 1);
			fresh.Selected = gs.Rows[index].Selected;
			gs.Rows[index] = fresh;
		}
		#endregion
	}

	/// <summary>
	/// Start links pass keys: when an InitView overload takes components, each key becomes the component of that key
	/// (loaded when stored) and a list of keys becomes a collection of the components stored under them.
	/// </summary>
	public static class ComponentArgs
	{
		public static object[] ForInitView(Type applet, object[] args)
		{
			foreach (MethodInfo m in applet.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == "InitView"))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length || !ps.Any(p => IsComponent(p.ParameterType))) continue;
				object[] conv = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < args.Length && ok; i++)
				{
					Type pt = ps[i].ParameterType;
					if (args[i] == null || pt.IsInstanceOfType(args[i])) conv[i] = args[i];
					else if (IsComponent(pt)) ok = (conv[i] = Make(pt, args[i])) != null;
					else ok = false;
				}
				if (ok) return conv;
			}
			return args;
		}

		private static bool IsComponent(Type t)
		{
			return t != typeof(object) && t != typeof(string) && (typeof(IComponent).IsAssignableFrom(t) || t.IsInterface && typeof(IEnumerable).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("Welririx."));
		}

		private static object Make(Type t, object arg)
		{
			object o = ServerApplication.NewComponent(t, AccessUser.Current);
			ComponentBase c = o as ComponentBase;
			if (c != null && !(arg is ICollection))
			{
				c.PrimaryKey = arg;
				if (Compare.Eq(c.PrimaryKey, arg)) c.LoadByKey();
				else
				{
					// a text that is no key is the ID users know the component by (a case number)
					c.GetType().GetProperty(c.IDName).SetValue(c, Converter.CastToString(arg), null);
					c.LoadByID();
				}
				return c;
			}
			ICollection keys = arg as ICollection;
			MethodInfo add = o.GetType().GetMethod("Add", new[] { typeof(object) });
			Type item = null;
			for (Type b = o.GetType(); b != null && item == null; b = b.BaseType)
				if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(ComponentCollection<>)) item = b.GetGenericArguments()[0];
			if (keys == null || add == null || item == null) return null;
			foreach (object key in keys)
			{
				ComponentBase e = (ComponentBase)ServerApplication.NewComponent(item, AccessUser.Current);
				e.PrimaryKey = key;
				if (e.LoadByKey().IsSuccess) add.Invoke(o, new object[] { e });
			}
			return o;
		}
	}
}
