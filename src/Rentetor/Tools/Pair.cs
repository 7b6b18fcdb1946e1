using System;

namespace Rentetor.Tools
{
	/// <summary>
	/// Serializable key and value; derive a concrete class per use so Unity can serialize it.
	/// </summary>
	[Serializable]
	public class Pair<TKey, TValue>
	{
		public TKey key;
		public TValue value;
	}
}
