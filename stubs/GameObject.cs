// Stand-in for Unity's GameObject, Component, Behaviour, MonoBehaviour and Transform (the engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		public Transform transform { get; }
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		private void Attach(Component component)
		{
			component.go = this;
			components.Add(component);
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			if (before != activeInHierarchy)
				Propagate(this, !before);
		}

		/// <summary>
		/// The object (and its active children) just became active or inactive in the hierarchy:
		/// Awake + OnEnable, or OnDisable and its coroutines stopped.
		/// </summary>
		internal static void Propagate(GameObject gameObject, bool active)
		{
			if (!active)
				Scheduler.StopOwnedBy(gameObject);
			foreach (Component component in gameObject.components.ToArray())
			{
				if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
					continue;
				if (!active)
					behaviour.Sleep();
				else if (gameObject.activeInHierarchy)
					behaviour.Wake();
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
				if (child.gameObject._activeSelf)
					Propagate(child.gameObject, active);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds the [RequireComponent] types first, fills serialized fields, then Awake + OnEnable if active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type requiredType in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
					if (requiredType != null && !requiredType.IsAbstract && GetComponent(requiredType) is null)
						AddComponent(requiredType);

			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Serialized.Fill(component, 0);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Wake();
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return default;
		}

		internal Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t is not null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found is not null)
					return found;
			}
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => Collect(new List<T>(), includeInactive).Find(_ => true);

		/// <summary>This object's and its children's components, depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(new List<T>(), includeInactive).ToArray();

		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(results, includeInactive);
		}

		private List<T> Collect<T>(List<T> results, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return results;
			foreach (Component component in components)
				if (component is T found)
					results.Add(found);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(results, includeInactive);
			return results;
		}

		internal void DestroyHierarchy()
		{
			if (activeInHierarchy)
				Propagate(this, false);
			transform.Link(null);
			DestroyTree();
		}

		private void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component component in components.ToArray())
				if (!(component is Transform))
					component.DestroyComponent();
			transform.MarkDestroyed();
			MarkDestroyed();
		}

		/// <summary>New objects and components mirroring this hierarchy (fields not copied yet), recorded in map.</summary>
		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var clone = new GameObject(name) { _activeSelf = _activeSelf };
			clone.transform.localPosition = transform.localPosition;
			map[this] = clone;
			map[transform] = clone.transform;
			foreach (Component component in components)
			{
				if (component is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.Attach(copy);
				map[component] = copy;
			}
			foreach (Transform child in transform.children)
				child.gameObject.CloneTree(map).transform.Link(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);

		/// <summary>Copies state a clone needs beyond the serialized fields.</summary>
		internal virtual void CopyExtra(Component source) { }

		internal void DestroyComponent()
		{
			if (this is MonoBehaviour behaviour)
			{
				behaviour.Sleep();
				Scheduler.StopOwnedBy(behaviour);
				if (behaviour.awoken)
					Messages.Send(behaviour, "OnDestroy");
			}
			go.components.Remove(this);
			MarkDestroyed();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool _enabled = true;

		/// <summary>Switching it on an active object calls OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour behaviour && go is not null && go.activeInHierarchy)
				{
					if (value)
						behaviour.Wake();
					else
						behaviour.Sleep();
				}
			}
		}

		public bool isActiveAndEnabled => !destroyed && _enabled && go is not null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;

		/// <summary>Runs the routine at once up to its first yield; it stops when this object is destroyed or deactivated.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Messages.Send(this, "Awake");
			}
			if (enabled && !isOn && !destroyed && go.activeInHierarchy)
			{
				isOn = true;
				Messages.Send(this, "OnEnable");
			}
		}

		internal void Sleep()
		{
			if (!isOn)
				return;
			isOn = false;
			Messages.Send(this, "OnDisable");
		}
	}

	/// <summary>Position only (no rotation or scale): world position = parent's world position + local position.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;
		private Vector3 _localPosition;

		internal Transform() { }

		public bool hasChanged { get; set; } = true;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Transform parent
		{
			get => _parent;
			set => SetParent(value);
		}

		public Vector3 localPosition
		{
			get => _localPosition;
			set
			{
				_localPosition = value;
				MarkChanged();
			}
		}

		public Vector3 position
		{
			get => _parent is null ? _localPosition : _parent.position + _localPosition;
			set => localPosition = _parent is null ? value : value - _parent.position;
		}

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool wasActive = go.activeInHierarchy;
			Vector3 world = position;
			Link(parent);
			if (worldPositionStays)
				position = world;
			else
				MarkChanged();
			if (wasActive != go.activeInHierarchy)
				GameObject.Propagate(go, !wasActive);
		}

		/// <summary>Re-links the hierarchy only (no position or activation handling).</summary>
		internal void Link(Transform parent)
		{
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
		}

		private void MarkChanged()
		{
			hasChanged = true;
			foreach (Transform child in children)
				child.MarkChanged();
		}
	}
}
