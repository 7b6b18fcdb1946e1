using System.Collections;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
	/// <summary>
	/// Starts a routine on the CoroutineHelper runner and waits while it runs.
	/// </summary>
	public class WaitForRentetorCoroutine : CustomYieldInstruction
	{
		#region Data Members

		private bool _running;

		#endregion Data Members


		#region Properties

		public override bool keepWaiting => _running;

		#endregion Properties


		#region Constructors

		public WaitForRentetorCoroutine(IEnumerator routine)
		{
			_running = true;
			CoroutineHelper.StartCoroutine(Run(routine));
		}

		#endregion Constructors


		#region Private

		private IEnumerator Run(IEnumerator routine)
		{
			yield return routine;
			_running = false;
		}

		#endregion
	}
}
