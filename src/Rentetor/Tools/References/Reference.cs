using UnityEngine;

namespace Rentetor.Tools.References
{
	/// <summary>
	/// Asset holding a shared slot for one T, so several assets and scenes point to the same
	/// object through it.
	/// </summary>
	public abstract class Reference<T> : RentetorScriptableObject where T : UnityEngine.Object
	{
		#region Serialized Fields

		[SerializeField]
		private T _object = default;

		#endregion Serialized Fields


		#region Properties

		public T Object
		{
			get => _object;
			set => _object = value;
		}

		#endregion Properties
	}
}
