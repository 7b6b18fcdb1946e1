using System;
using UnityEngine;

namespace Rentetor.Tools
{
	/// <summary>
	/// Draws the cells of a matrix as clickable buttons.
	/// </summary>
	public static class MatrixUtility
	{
		/// <summary>
		/// Draws the entry as a button tinted by getColor and labelled by getLabel; a click returns
		/// switchEntry(entry), otherwise the entry is returned unchanged. GUI.color is restored after.
		/// </summary>
		public static T DrawCell<T>(Rect rect, T entry, Func<T, T> switchEntry, Func<T, Color> getColor, Func<T, string> getLabel)
		{
			Color previousColor = UnityEngine.GUI.color;
			UnityEngine.GUI.color = getColor(entry);
			if (UnityEngine.GUI.Button(rect, getLabel(entry)))
			{
				entry = switchEntry(entry);
			}

			UnityEngine.GUI.color = previousColor;
			return entry;
		}
	}
}
