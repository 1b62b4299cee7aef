// Stand-in of the Unity engine: Object (names, fake-null, Instantiate, Destroy, finding) and the field serializer. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return objectName;
		}

		internal virtual void SetName(string value)
		{
			objectName = value;
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return ReferenceEquals(this, other) && !destroyed;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			Scene.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Scene.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Components (or GameObjects) of the type on active scene objects, in creation order.
		// The array is of the asked type, so callers may cast it.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Scene.objects)
			{
				if (go.destroyed || !go.activeSelf)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
				go = c.gameObject;
			if (go == null)
				return;
			Transform root = go.transform;
			while (root.parent != null)
				root = root.parent;
			root.gameObject.dontDestroy = true;
		}
	}

	// Instantiate: copies a GameObject hierarchy, then its components' serialized fields,
	// pointing references inside the copied hierarchy at the copies.
	internal static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (comp != null)
				go = comp.gameObject;
			if (go == null)
			{
				// A shallow copy: the clone shares every reference held by the original's fields,
				// while Unity copies such an object's serialized fields into a new instance.
				Object copy = (Object)MemberwiseCopy(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject root = CopyTree(go, null, map, made);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform)
					continue;
				Component to = (Component)pair.Value;
				to.CopyFrom(from);
				if (to is MonoBehaviour)
					Serializer.Copy(from, to, map);
			}
			// The copy has no parent: it keeps the original's place in the world unless given one.
			if (!place)
			{
				position = go.transform.position;
				rotation = go.transform.rotation;
				root.transform.localScl = go.transform.lossyScale;
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			Scene.Added(made);
			return comp != null ? map[comp] : root;
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject to = new GameObject(from.name);
			to.tag = from.tag;
			to.layer = from.layer;
			to.activeSelf = from.activeSelf;
			map[from] = to;
			Transform ft = from.transform, tt = to.transform;
			map[ft] = tt;
			if (parent != null)
			{
				tt.parentTransform = parent;
				parent.children.Add(tt);
			}
			tt.localPos = ft.localPos;
			tt.localRot = ft.localRot;
			tt.localScl = ft.localScl;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = to.AttachComponent(c.GetType());
				map[c] = copy;
				made.Add(copy);
			}
			foreach (Transform child in ft.children.ToArray())
				if (!child.gameObject.destroyed)
					CopyTree(child.gameObject, tt, map, made);
			return to;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static object MemberwiseCopy(object o)
		{
			return memberwiseClone.Invoke(o, null);
		}
	}

	// What Unity's serializer keeps of a script: public instance fields that are not readonly nor
	// [NonSerialized], of types it can store. Used to fill an empty inspector (AddComponent) and to copy (Instantiate).
	internal static class Serializer
	{
		/// <summary>
		/// Nested serializable classes are filled or copied to a depth of 7 here; Unity's own
		/// serializer stops at 10 levels.
		/// </summary>
		const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			// Only public fields are read, so private fields marked [SerializeField], which Unity
			// does store, are neither filled by AddComponent nor copied by Instantiate in this
			// stub.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.DeclaringType.Assembly == typeof(Object).Assembly)
					continue;
				if (IsStorable(f.FieldType))
					list.Add(f);
			}
			result = list.ToArray();
			fieldCache[type] = result;
			return result;
		}

		static bool IsStorable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsStorable(t.GetElementType());
			if (IsList(t))
				return IsStorable(t.GetGenericArguments()[0]);
			if (t == typeof(GUIStyle))
				return true;
			if (t.IsValueType)
				return t.Assembly == typeof(Object).Assembly || IsCustomSerializable(t);
			return IsCustomSerializable(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// A [Serializable] class or struct of the project (not the framework's collections, not delegates, not generic).
		static bool IsCustomSerializable(Type t)
		{
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Object).Assembly)
				return false;
			if (t.FullName != null && t.FullName.StartsWith("System.", StringComparison.Ordinal))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object NewInstance(Type t)
		{
			if (t.IsValueType)
				return Activator.CreateInstance(t);
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// As the serializer leaves a freshly added script: no null strings, arrays, lists or serializable classes.
		internal static void FillDefaults(object target)
		{
			Fill(target, 0);
		}

		static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object value = f.GetValue(target);
				object filled;
				try
				{
					filled = FillValue(f.FieldType, value, depth);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					continue;
				}
				if (!ReferenceEquals(filled, value) || f.FieldType.IsValueType)
					f.SetValue(target, filled);
			}
		}

		static object FillValue(Type t, object value, int depth)
		{
			if (t == typeof(string))
				return value ?? "";
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				if (value == null)
					return Array.CreateInstance(e, 0);
				Array a = (Array)value;
				if (IsCustomSerializable(e) || e == typeof(string) || e == typeof(GUIStyle))
					for (int i = 0; i < a.Length; i++)
						a.SetValue(FillValue(e, a.GetValue(i), depth), i);
				return a;
			}
			if (IsList(t))
			{
				if (value == null)
					return NewInstance(t);
				Type e = t.GetGenericArguments()[0];
				if (IsCustomSerializable(e) || e == typeof(string) || e == typeof(GUIStyle))
				{
					IList list = (IList)value;
					for (int i = 0; i < list.Count; i++)
						list[i] = FillValue(e, list[i], depth);
				}
				return value;
			}
			if (t == typeof(GUIStyle))
				return value ?? new GUIStyle();
			if (IsCustomSerializable(t))
			{
				if (depth >= MaxDepth)
					return value;
				if (value == null)
					value = NewInstance(t);
				Fill(value, depth + 1);
				return value;
			}
			return value;
		}

		// Copies the serialized fields of one script onto another of the same type.
		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			CopyFields(from, to, map, 0);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.FieldType, f.GetValue(from), map, depth));
		}

		static object CopyValue(Type t, object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				Type e = t.GetElementType();
				Array copy = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(e, a.GetValue(i), map, depth), i);
				return copy;
			}
			if (IsList(t))
			{
				IList list = (IList)value;
				Type e = t.GetGenericArguments()[0];
				IList copy = (IList)NewInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(e, item, map, depth));
				return copy;
			}
			if (value is GUIStyle)
				return new GUIStyle((GUIStyle)value);
			if (IsCustomSerializable(value.GetType()) && !value.GetType().IsValueType)
			{
				if (depth >= MaxDepth)
					return null;
				object copy = NewInstance(value.GetType());
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
