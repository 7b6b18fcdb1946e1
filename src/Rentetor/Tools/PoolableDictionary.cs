using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
	/// <summary>
	/// Handle on a dictionary taken from a shared pool. Disposing it clears the dictionary and
	/// gives it back to the pool.
	/// </summary>
	public class PoolableDictionary<TKey, TValue> : IDisposable
	{
		#region Data Members

		private static readonly Stack<Dictionary<TKey, TValue>> _pool = new Stack<Dictionary<TKey, TValue>>();

		private Dictionary<TKey, TValue> _dictionary;

		#endregion Data Members


		#region Properties

		public Dictionary<TKey, TValue> Dictionary => _dictionary;

		#endregion Properties


		#region Constructors

		private PoolableDictionary(Dictionary<TKey, TValue> dictionary)
		{
			_dictionary = dictionary;
		}

		#endregion Constructors


		#region Public

		public static PoolableDictionary<TKey, TValue> Pool(out Dictionary<TKey, TValue> dictionary)
		{
			dictionary = _pool.Count > 0 ? _pool.Pop() : new Dictionary<TKey, TValue>();
			return new PoolableDictionary<TKey, TValue>(dictionary);
		}

		public void Dispose()
		{
			_dictionary.Clear();
			_pool.Push(_dictionary);
			_dictionary = null;
		}

		#endregion
	}
}
