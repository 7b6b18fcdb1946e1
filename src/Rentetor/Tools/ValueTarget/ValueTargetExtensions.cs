using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.ValueTarget
{
	public static class ValueTargetExtensions
	{
		/// <summary>
		/// Skips a missing or destroyed target.
		/// </summary>
		public static void SafeSetValue<T>(this ValueTarget<T> target, T value)
		{
			if (target != null)
			{
				target.Value = value;
			}
		}

		/// <summary>
		/// Skips a missing or destroyed image.
		/// </summary>
		public static void SafeSetSprite(this Image image, Sprite sprite)
		{
			if (image != null)
			{
				image.sprite = sprite;
			}
		}
	}
}
