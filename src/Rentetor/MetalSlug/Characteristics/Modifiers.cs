using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Characteristics
{
	/// <summary>
	/// Receives modifiers, e.g. those a sheet grants at a given level.
	/// </summary>
	public interface IModifiers
	{
		void Add(Modifiers modifiers);
	}

	/// <summary>
	/// Bonuses to characteristics; several entries for one characteristic add up.
	/// </summary>
	[Serializable]
	public class Modifiers : IModifiers
	{
		#region Serialized Fields

		[SerializeField]
		private List<CharacteristicValue> _values = new List<CharacteristicValue>();

		#endregion Serialized Fields


		#region Public

		/// <summary>
		/// Appends the other modifiers' entries to these.
		/// </summary>
		public void Add(Modifiers modifiers)
		{
			_values.AddRange(modifiers._values);
		}

		/// <summary>
		/// Sum of the entries for that characteristic; 0 when there is none.
		/// </summary>
		public int Get(Characteristic characteristic)
		{
			int total = 0;
			foreach (var entry in _values)
			{
				if (entry.characteristic == characteristic)
				{
					total += entry.value;
				}
			}

			return total;
		}

		#endregion
	}
}
