using System.Collections.Generic;
using System.Text;

namespace Rentetor.Tools
{
	public static class ListExtensions
	{
		/// <summary>
		/// The item at the index, or defaultValue for a null list or an index out of range.
		/// </summary>
		public static T SafeGetWithDefault<T>(this IList<T> list, int index, T defaultValue = default)
		{
			if (list == null || index < 0 || index >= list.Count)
			{
				return defaultValue;
			}

			return list[index];
		}

		/// <summary>
		/// Items joined with the separator, e.g. "A+B"; whenEmpty when there is no item.
		/// </summary>
		public static string ConcatToString<T>(this IEnumerable<T> items, string separator, string whenEmpty = "None")
		{
			var builder = new StringBuilder();
			bool empty = true;
			foreach (T item in items)
			{
				if (!empty)
				{
					builder.Append(separator);
				}

				builder.Append(item);
				empty = false;
			}

			return empty ? whenEmpty : builder.ToString();
		}

		/// <summary>
		/// Removes the item if the list holds it, adds it otherwise.
		/// </summary>
		public static void Toggle<T>(this List<T> list, T item)
		{
			if (!list.Remove(item))
			{
				list.Add(item);
			}
		}
	}
}
