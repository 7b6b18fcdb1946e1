/*
 * Identifies a biome by its asset name. ToString keeps only the part before the first dot, so
 * "forest.biome" gives "forest".
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "BiomeSheet", menuName = "MetalSlug/LevelBuilding/BiomeSheet")]
	public class BiomeSheet : RentetorScriptableObject
	{
		#region Methods

		public override string ToString()
		{
			return name.Split('.')[0];
		}

		#endregion
	}
}
