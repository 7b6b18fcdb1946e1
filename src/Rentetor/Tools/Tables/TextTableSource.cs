using System;
using UnityEngine;

namespace Rentetor.Tools.Tables
{
	/// <summary>
	/// Serializable pointer to the text table a T's texts come from.
	/// </summary>
	[Serializable]
	public class TextTableSource<T, TTable> where TTable : TextTable<T>
	{
		#region Serialized Fields

		[SerializeField]
		private TTable _table = default;

		#endregion Serialized Fields
	}
}
