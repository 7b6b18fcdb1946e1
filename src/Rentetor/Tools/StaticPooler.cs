using System.Collections.Generic;

namespace Rentetor.Tools
{
	/// <summary>
	/// Shared pool of reusable elements of one type.
	/// </summary>
	public static class StaticPooler<T> where T : class, IPoolable, new()
	{
		#region Data Members

		private static readonly Stack<T> _pool = new Stack<T>();

		#endregion Data Members


		#region Public

		/// <summary>
		/// A freed element if there is one, else a new one; prepared either way.
		/// </summary>
		public static T Get()
		{
			T element = _pool.Count > 0 ? _pool.Pop() : new T();
			element.Prepare();
			return element;
		}

		internal static void Release(T element)
		{
			element.ResetElement();
			_pool.Push(element);
		}

		#endregion
	}

	public static class StaticPoolerExtensions
	{
		/// <summary>
		/// Resets the element and gives it back to its pool; it must not be used afterwards.
		/// </summary>
		public static void Free<T>(this T element) where T : class, IPoolable, new()
		{
			StaticPooler<T>.Release(element);
		}

		/// <summary>
		/// Frees every element, then empties the list.
		/// </summary>
		public static void FreeAndClear<T>(this List<T> elements) where T : class, IPoolable, new()
		{
			foreach (T element in elements)
			{
				element.Free();
			}

			elements.Clear();
		}
	}
}
