/*
 * Creates a project asset whose job is to hold a reference to one BossSheet.
 */
using Rentetor.Tools.References;
using UnityEngine;


namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "BossSheetReference", menuName = "MetalSlug/Bosses/BossSheetReference")]
	public class BossSheetReference : Reference<BossSheet> { }
}
