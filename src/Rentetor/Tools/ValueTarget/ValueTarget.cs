using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
	/// <summary>
	/// Component receiving a value for display.
	/// </summary>
	public abstract class ValueTarget<T> : MonoBehaviour
	{
		#region Properties

		public T Value { get; set; }

		#endregion Properties
	}
}
