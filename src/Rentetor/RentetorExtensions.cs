using System;
using System.Collections.Generic;
using Rentetor.Tools.Serialization;

namespace Rentetor
{
	/// <summary>
	/// Null checks and list helpers used all over the project. Random picks go through
	/// UnityEngine.Random, so a seeded scope repeats them.
	/// </summary>
	public static class RentetorExtensions
	{
		#region Null Checks

		/// <summary>
		/// True for null and for a destroyed Unity object.
		/// </summary>
		public static bool IsNull(this object obj)
		{
			return obj == null || (obj is UnityEngine.Object unityObject && unityObject == null);
		}

		public static bool IsNotNull(this object obj) => !obj.IsNull();

		public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

		public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;

		public static bool IsNullOrEmpty<T>(this SerializedMatrix<T> matrix) => matrix == null || matrix.GetArea() == 0;

		#endregion Null Checks


		#region Lists

		/// <summary>
		/// Zero for a null collection.
		/// </summary>
		public static int SafeCount<T>(this ICollection<T> collection) => collection?.Count ?? 0;

		/// <summary>
		/// The default value for a null list or an index out of range.
		/// </summary>
		public static T SafeGet<T>(this IList<T> list, int index)
		{
			if (list == null || index < 0 || index >= list.Count)
			{
				return default;
			}

			return list[index];
		}

		/// <summary>
		/// Adds the item unless it is null (or a destroyed Unity object) or already in the list.
		/// </summary>
		public static void AddNotNullNoDuplicate<T>(this List<T> list, T item)
		{
			if (item.IsNull() || list.Contains(item))
			{
				return;
			}

			list.Add(item);
		}

		public static void AddRangeNotNullNoDuplicate<T>(this List<T> list, IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				list.AddNotNullNoDuplicate(item);
			}
		}

		/// <summary>
		/// Makes the list an equal copy of the source, in the same order.
		/// </summary>
		public static void Synchronize<T>(this List<T> list, List<T> source)
		{
			list.Clear();
			list.AddRange(source);
		}

		/// <summary>
		/// Same count and equal items at each index.
		/// </summary>
		public static bool Identical<T>(this List<T> list, List<T> other)
		{
			if (list.Count != other.Count)
			{
				return false;
			}

			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 0; i < list.Count; i++)
			{
				if (!comparer.Equals(list[i], other[i]))
				{
					return false;
				}
			}

			return true;
		}

		#endregion Lists


		#region Random

		/// <summary>
		/// Uniform pick; the default value for an empty list.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			if (list.Count == 0)
			{
				return default;
			}

			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// Picks an item with a probability proportional to its weight; items weighing zero or less
		/// are never picked. When no item has a positive weight the pick is uniform, and an empty
		/// list gives the default value.
		/// </summary>
		public static T Random<T>(this IList<T> list, Func<T, float> weight)
		{
			float total = 0f;
			foreach (T item in list)
			{
				float itemWeight = weight(item);
				if (itemWeight > 0f)
				{
					total += itemWeight;
				}
			}

			if (total <= 0f)
			{
				return list.Random();
			}

			float roll = UnityEngine.Random.Range(0f, total);
			T picked = default;
			foreach (T item in list)
			{
				float itemWeight = weight(item);
				if (itemWeight <= 0f)
				{
					continue;
				}

				// The roll may equal the total, so the last positive item is kept as the result.
				picked = item;
				roll -= itemWeight;
				if (roll < 0f)
				{
					break;
				}
			}

			return picked;
		}

		#endregion Random
	}
}
