using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Fx
{
	/// <summary>
	/// One effect to play: which animation, where, and how it is drawn.
	/// </summary>
	public class FxConfig : IPoolable
	{
		public string animName;
		public Vector3 worldPos;
		public string instanceName;
		public bool flip;
		public string sortingLayer = "Default";
		public int sortingOrder;

		public void Prepare()
		{
		}

		/// <summary>
		/// Back to the values of a new config.
		/// </summary>
		public void ResetElement()
		{
			animName = null;
			worldPos = default;
			instanceName = null;
			flip = false;
			sortingLayer = "Default";
			sortingOrder = 0;
		}
	}
}
