/*
 * Declares a text table asset keyed by BossSheet assets; its behaviour comes from
 * AssetListTextTable.
 */
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "BossTextTable", menuName = "MetalSlug/LevelBuilding/BossTextTable")]
	public class BossTextTable : AssetListTextTable<BossSheet> { }
}
