using System.Collections.Generic;

namespace Rentetor.Extensions
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// A new list holding the array's items in order.
		/// </summary>
		public static List<T> ToList<T>(this T[] array) => new List<T>(array);
	}
}
