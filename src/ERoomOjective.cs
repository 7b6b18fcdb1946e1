/*
 * Room objective kinds, with None taking the zero default value.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum ERoomOjective
    {
        None,
        KillAllEnemies,
        ReachExitZone,
        KillObjectiveTargets,
        BigShieeRoom,
        ReachExitZoneWithAllUnits,
    }
}
