using System;

namespace Rentetor.MetalSlug.Difficulty
{
	/// <summary>
	/// Base of the settings a DifficultyTable keeps for each difficulty.
	/// </summary>
	[Serializable]
	public class GameplayDifficultySettings
	{
		public DifficultySetting difficulty;
	}
}
