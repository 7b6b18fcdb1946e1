using UnityEngine;

namespace Rentetor.Tools
{
	public static class Vector2IntExtensions
	{
		/// <summary>
		/// Reads the vector as a range, x the lower and y the upper bound, both included.
		/// </summary>
		public static bool IsInRange(this Vector2Int range, int value) => value >= range.x && value <= range.y;
	}
}
