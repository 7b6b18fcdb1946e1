using System;
using System.Collections.Generic;

namespace Rentetor.Tools
{
	/// <summary>
	/// Handle on a list taken from a shared pool. Disposing it (usually through a using block)
	/// clears the list and gives it back to the pool; the items themselves are not freed.
	/// </summary>
	public class PoolableList<T> : IDisposable
	{
		#region Data Members

		private static readonly Stack<List<T>> _pool = new Stack<List<T>>();

		private List<T> _list;

		#endregion Data Members


		#region Properties

		public List<T> List => _list;

		#endregion Properties


		#region Constructors

		private PoolableList(List<T> list)
		{
			_list = list;
		}

		#endregion Constructors


		#region Public

		public static PoolableList<T> Pool(out List<T> list)
		{
			PoolableList<T> poolable = Pool();
			list = poolable.List;
			return poolable;
		}

		/// <summary>
		/// The pooled list is empty and reached through List.
		/// </summary>
		public static PoolableList<T> Pool()
		{
			List<T> list = _pool.Count > 0 ? _pool.Pop() : new List<T>();
			return new PoolableList<T>(list);
		}

		public void Dispose()
		{
			_list.Clear();
			_pool.Push(_list);
			_list = null;
		}

		#endregion
	}

	public static class PoolableListExtensions
	{
		/// <summary>
		/// Pooled copy of the items; dispose the handle to give the copy back.
		/// </summary>
		public static PoolableList<T> Pool<T>(this IEnumerable<T> source, out List<T> copy)
		{
			PoolableList<T> poolable = PoolableList<T>.Pool(out copy);
			copy.AddRange(source);
			return poolable;
		}
	}
}
