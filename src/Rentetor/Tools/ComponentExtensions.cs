using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
	public static class ComponentExtensions
	{
		#region Activation

		/// <summary>
		/// Skips a missing or destroyed object.
		/// </summary>
		public static void SafeSetActive(this GameObject gameObject, bool active)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// Sets the component's GameObject active or not; skips a missing or destroyed component.
		/// </summary>
		public static void SafeSetGameobjectActive(this Component component, bool active)
		{
			if (component != null)
			{
				component.gameObject.SetActive(active);
			}
		}

		#endregion Activation


		#region Children

		/// <summary>
		/// Pooled list of the components of type T on the component's GameObject and its children;
		/// dispose the handle to give the list back.
		/// </summary>
		public static PoolableList<T> PoolComponentsInChildren<T>(this Component component, bool includeInactive, out List<T> components)
		{
			PoolableList<T> poolable = PoolableList<T>.Pool(out components);
			component.FillComponentsInChildren(includeInactive, components);
			return poolable;
		}

		/// <summary>
		/// Appends the components of type T on the component's GameObject and its children, without
		/// clearing the list first.
		/// </summary>
		public static void FillComponentsInChildren<T>(this Component component, bool includeInactive, List<T> components)
		{
			components.AddRange(component.GetComponentsInChildren<T>(includeInactive));
		}

		#endregion Children
	}
}
