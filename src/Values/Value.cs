using UnityEngine;

namespace Values
{
	/// <summary>
	/// Asset holding one value that several objects share.
	/// </summary>
	public abstract class Value<T> : ScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private T _value = default;

		#endregion Serialized Fields


		#region Properties

		/// <summary>
		/// Named GetValue because a member cannot share the type's name.
		/// </summary>
		public T GetValue => _value;

		#endregion Properties
	}
}
