/*
 * Weapon asset made through the editor's Create menu; it declares no fields.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Weapons
{
	[CreateAssetMenu(fileName = "WeaponSheet", menuName = "MetalSlug/Weapons/WeaponSheet")]
	public class WeaponSheet : RentetorScriptableObject
	{
	}
}
