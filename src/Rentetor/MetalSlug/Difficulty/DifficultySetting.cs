using UnityEngine;

namespace Rentetor.MetalSlug.Difficulty
{
	/// <summary>
	/// One difficulty a run can be played at (e.g. easy, normal).
	/// </summary>
	[CreateAssetMenu(fileName = "DifficultySetting", menuName = "MetalSlug/Difficulty/DifficultySetting")]
	public class DifficultySetting : RentetorScriptableObject
	{
	}
}
