using System;

namespace Rentetor.Tools
{
	/// <summary>
	/// Seeds UnityEngine.Random for the scope's lifetime and restores the previous random state on
	/// Dispose, so the picks inside repeat for a seed without disturbing the ones outside.
	/// </summary>
	public readonly struct RandomScope : IDisposable
	{
		#region Data Members

		private readonly UnityEngine.Random.State _previousState;

		#endregion Data Members


		#region Constructors

		public RandomScope(int seed)
		{
			_previousState = UnityEngine.Random.state;
			UnityEngine.Random.InitState(seed);
		}

		#endregion Constructors


		#region Public

		public void Dispose()
		{
			UnityEngine.Random.state = _previousState;
		}

		#endregion
	}
}
