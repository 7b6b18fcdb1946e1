/*
 * Asset holding one Abilities set; GetAbilities returns that same instance, so adding to it
 * changes the asset's list.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
	[CreateAssetMenu(fileName = "AbilitiesSheet", menuName = "MetalSlug/Abilities/AbilitiesSheet")]
	public class AbilitiesSheet : RentetorScriptableObject
	{
		[SerializeField]
		private Abilities _abilities = default;

		public Abilities GetAbilities => _abilities;
	}
}
