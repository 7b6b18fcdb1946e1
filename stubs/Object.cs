// Stand-in for Unity's UnityEngine.Object, ScriptableObject and its serializer's field rules (the engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>Every object not yet destroyed, in creation order.</summary>
		internal static readonly List<Object> live = new List<Object>();

		private string _name = "";
		internal bool destroyed;

		public Object()
		{
			live.Add(this);
		}

		public virtual string name { get => _name; set => _name = value; }

		/// <summary>Kept for the callers; hiding has no effect here.</summary>
		public HideFlags hideFlags { get; set; }

		internal static bool IsDead(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = IsDead(a), bDead = IsDead(b);
			return aDead || bDead ? aDead && bDead : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsDead(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override string ToString() => $"{name} ({GetType().FullName})";

		/// <summary>Destroys at once: OnDisable, OnDestroy, detached from its parent, then Unity-null.</summary>
		public static void Destroy(Object obj)
		{
			if (IsDead(obj))
				return;
			switch (obj)
			{
				case GameObject gameObject:
					gameObject.DestroyHierarchy();
					break;
				case Transform:
					throw new InvalidOperationException("A Transform can't be destroyed; destroy its GameObject instead.");
				case Component component:
					component.DestroyComponent();
					break;
				default:
					Messages.Send(obj, "OnDisable");
					Messages.Send(obj, "OnDestroy");
					obj.MarkDestroyed();
					break;
			}
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			live.Remove(this);
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		/// <summary>
		/// Clones the original's GameObject with its children and components (serialized data copied,
		/// references into the cloned hierarchy remapped) and returns the clone of the original.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (IsDead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				var copy = (T)Serialized.Create(original.GetType());
				Serialized.CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
				{
					Messages.Send(copy, "Awake");
					Messages.Send(copy, "OnEnable");
				}
				return copy;
			}

			GameObject root = source.CloneTree(map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component component && !(component is Transform))
				{
					Serialized.CopyFields(component, pair.Value, map, 0);
					((Component)pair.Value).CopyExtra(component);
				}
			}
			root.transform.Link(parent);
			if (root.activeInHierarchy)
				GameObject.Propagate(root, true);
			return (T)map[original];
		}

		/// <summary>First live object of type T; components and GameObjects only when active in the hierarchy.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in live)
				if (o is T found && IsFindable(o))
					return found;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (Object o in live)
				if (o is T t && IsFindable(o))
					found.Add(t);
			return found.ToArray();
		}

		private static bool IsFindable(Object o) => o switch
		{
			GameObject gameObject => gameObject.activeInHierarchy,
			Component component => component.gameObject is not null && component.gameObject.activeInHierarchy,
			_ => true
		};
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, NotEditable = 8 }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		/// <summary>Creates the asset, fills its null serialized lists and [Serializable] fields, then Awake and OnEnable.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var asset = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialized.Fill(asset, 0);
			Messages.Send(asset, "Awake");
			Messages.Send(asset, "OnEnable");
			return asset;
		}
	}

	/// <summary>
	/// What Unity's serializer would do to an object's serialized fields (public, or [SerializeField];
	/// not static, readonly or [NonSerialized]).
	/// </summary>
	internal static class Serialized
	{
		private const int MaxDepth = 10;
		private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(type, out FieldInfo[] cached))
					return cached;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerialized(f))
							list.Add(f);
				return _fields[type] = list.ToArray();
			}
		}

		internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly
			&& !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		/// <summary>A concrete [Serializable] class or struct that is neither an engine Object nor a system type.</summary>
		internal static bool IsPlainSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false)
			&& !t.IsAbstract && !t.IsPrimitive && !t.IsEnum && !t.ContainsGenericParameters
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& t.Assembly != typeof(object).Assembly;

		/// <summary>Whether a value of that type holds serialized fields worth walking into (engine structs hold none).</summary>
		private static bool HasInner(Type t) => IsPlainSerializable(t) && !(t.IsValueType && t.Assembly == typeof(Object).Assembly);

		private static bool CanSerialize(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray ? t.GetArrayRank() == 1 && CanSerialize(t.GetElementType())
				: IsList(t) ? CanSerialize(t.GetGenericArguments()[0]) : IsPlainSerializable(t));

		internal static object Create(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true)
			: RuntimeHelpers.GetUninitializedObject(t);

		/// <summary>Gives every null serialized list, array or [Serializable] class field a new empty value, recursively.</summary>
		internal static void Fill(object target, int depth)
		{
			if (depth > MaxDepth)
				return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					if (t.IsArray && t.GetArrayRank() == 1)
						f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (IsList(t) || (t.IsClass && IsPlainSerializable(t)))
						f.SetValue(target, New(t, depth + 1));
				}
				else if (HasInner(value.GetType()))
				{
					Fill(value, depth + 1);
					if (t.IsValueType)
						f.SetValue(target, value);
				}
			}
		}

		internal static object New(Type t, int depth)
		{
			object value = Create(t);
			if (!IsList(t))
				Fill(value, depth);
			return value;
		}

		/// <summary>Copies serialized fields deeply (lists, arrays, [Serializable] data); Objects found in map are swapped for their clones.</summary>
		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				if (CanSerialize(f.FieldType))
					f.SetValue(target, Copy(f.GetValue(source), map, depth));
		}

		private static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object clone) ? clone : o;
				case Array array:
					Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						arrayCopy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
					return arrayCopy;
				case IList list when IsList(value.GetType()):
					var listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						listCopy.Add(Copy(item, map, depth + 1));
					return listCopy;
			}
			Type t = value.GetType();
			if (!HasInner(t) || depth > MaxDepth)
				return value;
			// A boxed struct from FieldInfo.GetValue is already a private copy.
			object copy = t.IsValueType ? value : Create(t);
			CopyFields(value, copy, map, depth + 1);
			return copy;
		}
	}
}
