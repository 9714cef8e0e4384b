// Stand-in for the Unity engine's scene serialization: filled references and Instantiate's copies (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public static partial class EngineHost
	{
		/// <summary>
		/// Filling empty references stops three levels down from the first component.
		/// </summary>
		const int FillDepth = 3;

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
			}
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		/// <summary>
		/// A scene file holds an object for every reference the scene's scripts show in the inspector.
		/// Here each reference the builder left empty gets a new child object named after the field,
		/// strings start empty and lists start with no elements, as the engine's deserializer leaves them.
		/// </summary>
		static void FillSerializedFields(Component c, int depth)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(c);
				if (t == typeof(string))
				{
					if (value == null) f.SetValue(c, "");
				}
				else if (IsReference(t))
				{
					if (value == null && depth < FillDepth && !t.IsAbstract) f.SetValue(c, NewChild(c, f.Name, t, depth));
				}
				else if (t.IsArray)
				{
					var array = (Array)value;
					if (array == null) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsReference(t.GetElementType()) && depth < FillDepth)
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) == null) array.SetValue(NewChild(c, f.Name + i, t.GetElementType(), depth), i);
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					var list = (IList)value;
					Type e = t.GetGenericArguments()[0];
					if (list == null) f.SetValue(c, Activator.CreateInstance(t));
					else if (IsReference(e) && depth < FillDepth)
						for (int i = 0; i < list.Count; i++)
							if (list[i] == null) list[i] = NewChild(c, f.Name + i, e, depth);
				}
				else if (value == null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(t));
				}
			}
		}

		static object NewChild(Component owner, string name, Type type, int depth)
		{
			var go = new GameObject(name, false);
			if (building != null) building.Add(go.transform);
			go.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			Component c = go.AddComponent(type);
			FillSerializedFields(c, depth + 1);
			return c;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			// Any other Object comes back as the same instance in this stub, unlike Unity, which
			// clones any Object it is given.
			if (source == null) return original is Material m ? new Material(m) : original;
			var map = new Dictionary<Object, Object>();
			var created = new List<Component>();
			GameObject copy = CopyTree(source, map, created);
			foreach (Component c in created) CopyFields(map, (Component)map.Keys.First(k => map[k] == c), c);
			if (parent != null) copy.transform.SetParent(parent, false);
			else AddRoot(copy);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (copy.activeInHierarchy)
				foreach (Component c in created)
					if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> created)
		{
			var go = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""), false);
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(go);
				go.components.Add(copy);
				map[c] = copy;
				created.Add(copy);
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, map, created).transform.SetParentQuiet(go.transform);
			}
			return go;
		}

		static void CopyFields(Dictionary<Object, Object> map, Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					// Every non-readonly field is carried over, private unserialized ones
					// included, whereas a Unity clone gets only serialized data and leaves other
					// fields at their initial values.
					f.SetValue(to, Remap(map, f.GetValue(from), f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		static object Remap(Dictionary<Object, Object> map, object value, bool serialized)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (!serialized || value == null) return value;
			// Only arrays of GameObject or Component elements are copied, so an array of any other
			// element type, such as int[], stays shared between original and clone; Unity copies
			// every serialized array.
			if (value is Array a && IsReference(a.GetType().GetElementType()))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(map, copy.GetValue(i), false), i);
				return copy;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) copy.Add(Remap(map, e, true));
				return copy;
			}
			if (t.IsClass && t.Assembly != typeof(string).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				// A [Serializable] object is copied with the references in it pointing into the copy.
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(AnyInstance))
					if (!f.IsInitOnly) f.SetValue(copy, Remap(map, f.GetValue(value), f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
				return copy;
			}
			return value;
		}
	}
}
