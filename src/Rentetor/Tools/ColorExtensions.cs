using UnityEngine;

namespace Rentetor.Tools
{
	public static class ColorExtensions
	{
		/// <summary>
		/// Copy of the color with another alpha.
		/// </summary>
		public static Color SetAlpha(this Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}

		/// <summary>
		/// Changes only the renderer color's alpha.
		/// </summary>
		public static void SetAlpha(this SpriteRenderer renderer, float alpha)
		{
			renderer.color = renderer.color.SetAlpha(alpha);
		}
	}
}
