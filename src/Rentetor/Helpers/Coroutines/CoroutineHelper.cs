using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
	/// <summary>
	/// Runs coroutines on one hidden runner object, so they do not stop with the object that
	/// started them.
	/// </summary>
	public static class CoroutineHelper
	{
		#region Data Members

		private static CoroutineRunner _runner;

		#endregion Data Members


		#region Properties

		/// <summary>
		/// Created on first use, and again if it was destroyed.
		/// </summary>
		private static CoroutineRunner Runner
		{
			get
			{
				if (_runner == null)
				{
					var gameObject = new GameObject(nameof(CoroutineHelper));
					gameObject.hideFlags = HideFlags.HideInHierarchy;
					_runner = gameObject.AddComponent<CoroutineRunner>();
				}

				return _runner;
			}
		}

		#endregion Properties


		#region Public

		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			return Runner.StartCoroutine(routine);
		}

		/// <summary>
		/// Starts the routine and adds to the list an instruction that waits until it ends.
		/// </summary>
		public static void StartAndAddRoutine(IEnumerator routine, List<WaitForRentetorCoroutine> routines)
		{
			routines.Add(new WaitForRentetorCoroutine(routine));
		}

		/// <summary>
		/// Ends once every routine of the list has ended.
		/// </summary>
		public static IEnumerator WaitForRoutines(List<WaitForRentetorCoroutine> routines)
		{
			foreach (WaitForRentetorCoroutine routine in routines)
			{
				while (routine.keepWaiting)
				{
					yield return null;
				}
			}
		}

		#endregion
	}
}
