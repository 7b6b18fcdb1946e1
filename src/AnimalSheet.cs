/*
 * Defines a designer asset for one kind of animal: an animation name prefix and a hiding distance,
 * which defaults to 3.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	public class AnimalSheet : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private string _animPrefix = default;

		[SerializeField]
		private float _hidingDistance = 3.0f;

		#endregion Serialized Fields


		#region Properties

		public string AnimPrefix => _animPrefix;
		public float HidingDistance => _hidingDistance;

		#endregion Properties
	}
}
