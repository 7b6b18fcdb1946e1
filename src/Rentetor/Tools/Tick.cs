using UnityEngine;

namespace Rentetor.Tools
{
	/// <summary>
	/// Shared frame clock.
	/// </summary>
	public static class Tick
	{
		/// <summary>
		/// Time at the start of the current frame, in seconds.
		/// </summary>
		public static float CurrentFrameStartTime => Time.time;
	}
}
