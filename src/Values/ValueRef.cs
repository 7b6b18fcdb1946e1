using System;
using UnityEngine;

namespace Values
{
	/// <summary>
	/// Serialized value given either as a constant or through a Value asset; the asset wins when
	/// one is assigned.
	/// </summary>
	[Serializable]
	public abstract class ValueRef<T>
	{
		#region Serialized Fields

		[SerializeField]
		private T _constant = default;

		[SerializeField]
		private Value<T> _asset = default;

		#endregion Serialized Fields


		#region Properties

		public T GetValue => _asset != null ? _asset.GetValue : _constant;

		#endregion Properties


		#region Operators

		public static implicit operator T(ValueRef<T> valueRef) => valueRef.GetValue;

		#endregion Operators
	}
}
