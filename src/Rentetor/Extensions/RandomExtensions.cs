using System.Collections.Generic;

namespace Rentetor.Extensions
{
	/// <summary>
	/// Random list operations through UnityEngine.Random, so a seeded scope repeats them.
	/// </summary>
	public static class RandomExtensions
	{
		/// <summary>
		/// Shuffles in place (Fisher-Yates).
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				(list[i], list[j]) = (list[j], list[i]);
			}
		}

		/// <summary>
		/// Picks an item of the list with a probability proportional to its weight in the
		/// dictionary; items missing from it or weighing zero or less are never picked. False, with
		/// default outputs, when no item has a positive weight.
		/// </summary>
		public static bool TryRandomDictionary<T>(this List<T> list, Dictionary<T, int> weights, out T picked, out int weight)
		{
			int total = 0;
			foreach (T item in list)
			{
				if (weights.TryGetValue(item, out int itemWeight) && itemWeight > 0)
				{
					total += itemWeight;
				}
			}

			if (total <= 0)
			{
				picked = default;
				weight = 0;
				return false;
			}

			int roll = UnityEngine.Random.Range(0, total);
			foreach (T item in list)
			{
				if (!weights.TryGetValue(item, out int itemWeight) || itemWeight <= 0)
				{
					continue;
				}

				roll -= itemWeight;
				if (roll < 0)
				{
					picked = item;
					weight = itemWeight;
					return true;
				}
			}

			// Not reached: the roll is below the total.
			picked = default;
			weight = 0;
			return false;
		}
	}
}
