using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
	/// <summary>
	/// Waits until the given number of seconds of Time.time has passed since it was created.
	/// </summary>
	public class RentetorWaitForSeconds : CustomYieldInstruction
	{
		#region Data Members

		private readonly float _endTime;

		#endregion Data Members


		#region Properties

		public override bool keepWaiting => Time.time < _endTime;

		#endregion Properties


		#region Constructors

		public RentetorWaitForSeconds(float seconds)
		{
			_endTime = Time.time + seconds;
		}

		#endregion Constructors
	}
}
