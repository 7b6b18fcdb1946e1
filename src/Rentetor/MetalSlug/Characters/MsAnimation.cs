using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Characters
{
	/// <summary>
	/// One animation of a table, with one sprite sequence per orientation.
	/// </summary>
	[Serializable]
	public class MsAnimation
	{
		#region Serialized Fields

		[SerializeField]
		private string _id = default;

		[SerializeField]
		private List<OrientedMsAnimation> _orientedAnims = default;

		#endregion Serialized Fields


		#region Properties

		public string Id => _id;

		public List<OrientedMsAnimation> OrientedAnims => _orientedAnims;

		#endregion Properties
	}

	/// <summary>
	/// Frames of an animation for one orientation, in play order.
	/// </summary>
	[Serializable]
	public class OrientedMsAnimation
	{
		[SerializeField]
		private List<Sprite> _sprites = default;

		public List<Sprite> Sprites => _sprites;
	}
}
