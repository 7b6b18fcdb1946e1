/*
 * Empty asset: an Ability carries no data beyond its base class.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
	[CreateAssetMenu(fileName = "Ability", menuName = "MetalSlug/Abilities/Ability")]
	public class Ability : RentetorScriptableObject
	{
	}
}
