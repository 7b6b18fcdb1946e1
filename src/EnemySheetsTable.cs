/*
 * Stores the list of EnemySheet assets.
 */
using Rentetor.Tools;
using Rentetor.MetalSlug.Difficulty;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "EnemySheetsTable", menuName = "MetalSlug/LevelBuilding/EnemySheetsTable")]
	public class EnemySheetsTable : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private List<EnemySheet> _sheets = default;

		#endregion Serialized Fields

		#region Public

		/// <summary>
		/// Searches the list in order and skips null entries. UniqueId is the asset name, so the
		/// first sheet whose name matches is returned, or null.
		/// </summary>
		public EnemySheet GetSheet(string id)
		{
			foreach(var sheet in _sheets)
			{
				if(sheet != null && sheet.UniqueId == id)
				{
					return sheet;
				}
			}

			return null;
		}

		/// <summary>
		/// Takes a list from the pool, fills it with this table's sheets, and returns the pool
		/// handle alongside it.
		/// </summary>
		public PoolableList<EnemySheet> PoolSheets(out List<EnemySheet> sheets)
		{
			var result = PoolableList<EnemySheet>.Pool(out sheets);
			Fill(sheets);

			return result;
		}

		public void Fill(List<EnemySheet> sheets)
		{
			sheets.AddRangeNotNullNoDuplicate(_sheets);
		}

		#endregion

	}
}
