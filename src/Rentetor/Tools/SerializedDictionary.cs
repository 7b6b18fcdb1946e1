using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools
{
	/// <summary>
	/// Dictionary stored as a serialized list of pairs; lookups read the list in order, so the
	/// first pair with a key wins.
	/// </summary>
	[Serializable]
	public class SerializedDictionary<TKey, TValue, TPair> where TPair : Pair<TKey, TValue>
	{
		#region Serialized Fields

		[SerializeField]
		private List<TPair> _pairs = new List<TPair>();

		#endregion Serialized Fields


		#region Public

		public bool TryGetValue(TKey key, out TValue value)
		{
			EqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;
			foreach (TPair pair in _pairs)
			{
				if (comparer.Equals(pair.key, key))
				{
					value = pair.value;
					return true;
				}
			}

			value = default;
			return false;
		}

		#endregion
	}
}
