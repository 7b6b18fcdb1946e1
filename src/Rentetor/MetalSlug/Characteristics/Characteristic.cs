/*
 * Empty asset used as a key; Stats.Get and Modifiers.Get compare entries against it with ==.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Characteristics
{
	[CreateAssetMenu(fileName = "Characteristic", menuName = "MetalSlug/Characteristics/Characteristic")]
	public class Characteristic : RentetorScriptableObject
	{
	}
}
