using UnityEngine;

namespace Rentetor.Tools
{
	public static class RandomHelper
	{
		/// <summary>
		/// Random int between range.x and range.y; range.y is included only when inclusive is true.
		/// </summary>
		public static int RandomRange(Vector2Int range, bool inclusive)
		{
			return UnityEngine.Random.Range(range.x, inclusive ? range.y + 1 : range.y);
		}
	}
}
