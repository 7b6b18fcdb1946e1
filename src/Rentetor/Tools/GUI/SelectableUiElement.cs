using UnityEngine;

namespace Rentetor.Tools.GUI
{
	/// <summary>
	/// View showing one part of a T inside a SelectableUI.
	/// </summary>
	public abstract class SelectableUiElement<T> : MonoBehaviour
	{
		#region Public

		public void Show(T instance)
		{
			SetUp(instance);
		}

		#endregion


		#region Protected

		protected abstract void SetUp(T instance);

		#endregion
	}
}
