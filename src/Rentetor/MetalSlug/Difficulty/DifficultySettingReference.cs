using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.MetalSlug.Difficulty
{
	/// <summary>
	/// Shared slot holding the difficulty of the current run.
	/// </summary>
	[CreateAssetMenu(fileName = "DifficultySettingReference", menuName = "MetalSlug/Difficulty/DifficultySettingReference")]
	public class DifficultySettingReference : Reference<DifficultySetting>
	{
	}
}
