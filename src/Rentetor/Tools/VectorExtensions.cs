using UnityEngine;

namespace Rentetor.Tools
{
	public static class VectorExtensions
	{
		/// <summary>
		/// Copy of the vector with another Y.
		/// </summary>
		public static Vector3 SetY(this Vector3 vector, float y) => new Vector3(vector.x, y, vector.z);
	}
}
