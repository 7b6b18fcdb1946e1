/*
 * Asset holding one Modifiers set; GetModifiers returns that same instance, so Add on it changes
 * the asset's entries.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Characteristics
{
	[CreateAssetMenu(fileName = "ModifiersSheet", menuName = "MetalSlug/Characteristics/ModifiersSheet")]
	public class ModifiersSheet : RentetorScriptableObject
	{
		[SerializeField]
		private Modifiers _modifiers = default;

		public Modifiers GetModifiers => _modifiers;
	}
}
