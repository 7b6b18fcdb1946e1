using System.Collections;
using UnityEngine;

namespace Rentetor.Tools
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Sets the world Y, keeping X and Z.
		/// </summary>
		public static void SetPosY(this Transform transform, float y)
		{
			transform.position = transform.position.SetY(y);
		}

		/// <summary>
		/// Moves the world position from where it is to target over duration seconds; the curve maps
		/// elapsed time (0 to 1) to progress (0 at the start, 1 at the target). The transform ends
		/// exactly on target.
		/// </summary>
		public static IEnumerator LerpPosition(this Transform transform, float duration, Vector3 target, AnimationCurve curve)
		{
			Vector3 start = transform.position;
			float startTime = Time.time;
			float elapsed = 0f;
			while (elapsed < duration)
			{
				transform.position = start + (target - start) * curve.Evaluate(elapsed / duration);
				yield return null;
				elapsed = Time.time - startTime;
			}

			transform.position = target;
		}

		/// <summary>
		/// Destroys every child; does nothing for a missing transform.
		/// </summary>
		public static void ClearChildren(this Transform transform)
		{
			if (transform == null)
			{
				return;
			}

			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				Object.Destroy(transform.GetChild(i).gameObject);
			}
		}
	}
}
