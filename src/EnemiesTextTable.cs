/*
 * Holds the text written for each enemy. EnemiesTextTable maps each EnemySheet to a Text entry in
 * a serialized dictionary and expands keywords through its Formatter when the text is read.
 * EnemiesLocalizedTextTable is a TextTable keyed by EnemySheet that lazily references the sheet
 * list and an EnemiesTextTable. EnemiesTextSource binds those two types for TextTableSource.
 */
using Rentetor.Tools;
using Rentetor.Tools.Tables;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "EnemiesLocalizedTextTable", menuName = "MetalSlug/LevelBuilding/EnemiesLocalizedTextTable")]
	public class EnemiesLocalizedTextTable : TextTable<EnemySheet>
	{
		#region Serialized Fields

		[SerializeField]
		private LazyLoadReference<EnemySheetsTable> _list = null;

		[SerializeField]
		private LazyLoadReference<EnemiesTextTable> _oldTexts = null;

		#endregion Serialized Fields
	}

	[Serializable]
	public class EnemiesTextSource : TextTableSource<EnemySheet, EnemiesLocalizedTextTable>
	{ }

	[CreateAssetMenu(fileName = "EnemiesTextTable", menuName = "MetalSlug/LevelBuilding/EnemiesTextTable")]
	public class EnemiesTextTable : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private Formatter _formatter = null;

		[SerializeField]
		private SerializedEnemyTextDictionary _entries = default;

		#endregion Serialized Fields


		#region Class Declarations

		[Serializable]
		public class Text
		{
			/// <summary>
			/// This is a property, so Unity does not serialize it. It must be assigned after
			/// loading, before an edit triggers OnSave, or OnSave dereferences null.
			/// </summary>
			public EnemiesTextTable Table { get; set; }

			[TextArea(4, 10)]
			[SerializeField, ContextualizedText("SaveAction")]
			public string text = "";

			private Action SaveAction => OnSave;

			private void OnSave() => Table.RentetorSetDirty(true);
		}

		[Serializable]
		private class EnemyTextPair : Pair<EnemySheet, Text> { }

		[Serializable]
		private class SerializedEnemyTextDictionary : SerializedDictionary<EnemySheet, Text, EnemyTextPair>
		{ }

		#endregion Class Declarations


		#region Public

		/// <summary>
		/// On a miss, text is set to an empty string and the method returns false. Hits go through
		/// the formatter, so the stored text is never returned raw.
		/// </summary>
		public bool TryGetText(EnemySheet sheet, out string text)
		{
			if (_entries.TryGetValue(sheet, out var entry))
			{
				text = _formatter.ExpandKeywords(entry.text);
				return true;
			}

			text = string.Empty;
			return false;
		}

		/// <summary>
		/// Turns a miss into null rather than an empty string, so callers can tell missing text
		/// from blank text.
		/// </summary>
		public string GetText(EnemySheet sheet)
		{
			if (TryGetText(sheet, out var text))
			{
				return text;
			}

			return null;
		}

		#endregion
	}
}
