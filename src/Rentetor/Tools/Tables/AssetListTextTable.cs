using System;
using System.Collections.Generic;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.Tools.Tables
{
	/// <summary>
	/// Text table listing one localized string per asset.
	/// </summary>
	public abstract class AssetListTextTable<T> : TextTable<T> where T : UnityEngine.Object
	{
		#region Serialized Fields

		[SerializeField]
		private List<Entry> _entries = default;

		#endregion Serialized Fields


		#region Class Declarations

		[Serializable]
		public class Entry
		{
			public T asset;
			public LocalizedStringHandler text;
		}

		#endregion Class Declarations


		#region Public

		/// <summary>
		/// The text of the first entry whose asset is the key; false when none is.
		/// </summary>
		public bool TryGetValue(T key, out LocalizedStringHandler text)
		{
			foreach (Entry entry in _entries)
			{
				if (entry.asset == key)
				{
					text = entry.text;
					return true;
				}
			}

			text = null;
			return false;
		}

		#endregion
	}
}
