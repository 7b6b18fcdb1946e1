using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Serialization
{
	/// <summary>
	/// Two-dimensional array Unity can serialize: the values are kept in a flat list, x varying
	/// fastest, beside the size (x columns, y rows).
	/// </summary>
	[Serializable]
	public class SerializedMatrix<T>
	{
		#region Serialized Fields

		[SerializeField]
		private List<T> _values = new List<T>();

		[SerializeField]
		private Vector2Int _size;

		#endregion Serialized Fields


		#region Constructors

		public SerializedMatrix(T[,] matrix)
		{
			Matrix = matrix;
		}

		#endregion Constructors


		#region Properties

		/// <summary>
		/// Copy of the values as an array, first dimension x (GetLength(0) is Size.x); setting it
		/// replaces the values and the size.
		/// </summary>
		public T[,] Matrix
		{
			get
			{
				var matrix = new T[_size.x, _size.y];
				for (int x = 0; x < _size.x; x++)
				{
					for (int y = 0; y < _size.y; y++)
					{
						matrix[x, y] = this[x, y];
					}
				}

				return matrix;
			}
			set
			{
				_size = new Vector2Int(value.GetLength(0), value.GetLength(1));
				_values.Clear();
				for (int y = 0; y < _size.y; y++)
				{
					for (int x = 0; x < _size.x; x++)
					{
						_values.Add(value[x, y]);
					}
				}
			}
		}

		/// <summary>
		/// Resizing keeps the values of the cells both sizes share; new cells hold the default
		/// value.
		/// </summary>
		public Vector2Int Size
		{
			get => _size;
			set
			{
				var values = new List<T>(value.x * value.y);
				for (int y = 0; y < value.y; y++)
				{
					for (int x = 0; x < value.x; x++)
					{
						values.Add(x < _size.x && y < _size.y ? this[x, y] : default);
					}
				}

				_values = values;
				_size = value;
			}
		}

		public T this[int x, int y] => _values[x + y * _size.x];

		#endregion Properties


		#region Public

		/// <summary>
		/// Number of cells.
		/// </summary>
		public int GetArea() => _size.x * _size.y;

		#endregion
	}
}
