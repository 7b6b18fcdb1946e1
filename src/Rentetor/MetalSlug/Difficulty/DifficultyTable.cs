using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Difficulty
{
	/// <summary>
	/// Settings per difficulty, looked up by the difficulty of the current run.
	/// </summary>
	public abstract class DifficultyTable<T> : RentetorScriptableObject where T : GameplayDifficultySettings
	{
		#region Serialized Fields

		[SerializeField]
		private DifficultySettingReference _runDifficulty = default;

		[SerializeField]
		private List<T> _settings = default;

		#endregion Serialized Fields


		#region Public

		/// <summary>
		/// The first settings whose difficulty is the run's current one; false when the run has no
		/// difficulty reference or no settings match.
		/// </summary>
		public bool TryGetSettings(out T settings)
		{
			settings = null;
			if (_runDifficulty.IsNull())
			{
				return false;
			}

			DifficultySetting current = _runDifficulty.Object;
			settings = _settings.Find(s => s.difficulty == current);
			return settings != null;
		}

		#endregion
	}
}
