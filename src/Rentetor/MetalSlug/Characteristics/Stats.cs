using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Characteristics
{
	/// <summary>
	/// Base values of characteristics.
	/// </summary>
	[CreateAssetMenu(fileName = "Stats", menuName = "MetalSlug/Characteristics/Stats")]
	public class Stats : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private List<CharacteristicValue> _values = default;

		#endregion Serialized Fields


		#region Public

		/// <summary>
		/// Base value of the characteristic (0 when it is not listed, the first entry otherwise)
		/// plus its modifiers.
		/// </summary>
		public int Get(Characteristic characteristic, Modifiers modifiers)
		{
			var entry = _values.Find(v => v.characteristic == characteristic);
			int baseValue = entry != null ? entry.value : 0;
			return baseValue + modifiers.Get(characteristic);
		}

		#endregion
	}
}
