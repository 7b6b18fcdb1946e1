using System.Collections.Generic;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
	/// <summary>
	/// Shows one T on every element below it: the referenced one at start, then each selected one.
	/// </summary>
	public abstract class SelectableUI<T, TRef, TElement> : MonoBehaviour
		where T : Object
		where TRef : Reference<T>
		where TElement : SelectableUiElement<T>
	{
		#region Serialized Fields

		[SerializeField]
		private TRef _reference = default;

		#endregion Serialized Fields


		#region Messages

		private void Start()
		{
			Show(_reference.Object);
		}

		#endregion


		#region Public

		public void Select(T instance)
		{
			Show(instance);
		}

		#endregion


		#region Private

		/// <summary>
		/// Inactive elements are included, so hidden views are up to date when shown.
		/// </summary>
		private void Show(T instance)
		{
			using (this.PoolComponentsInChildren(true, out List<TElement> elements))
			{
				foreach (TElement element in elements)
				{
					element.Show(instance);
				}
			}
		}

		#endregion
	}
}
