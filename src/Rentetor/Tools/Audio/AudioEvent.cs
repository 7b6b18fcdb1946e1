using UnityEngine;

namespace Rentetor.Tools.Audio
{
	/// <summary>
	/// Sound asset played on a gameplay event.
	/// </summary>
	[CreateAssetMenu(fileName = "AudioEvent", menuName = "Rentetor/Audio/AudioEvent")]
	public class AudioEvent : RentetorScriptableObject
	{
	}
}
