/*
 * Picks which typed MsTile getter accepts a module parameter; any other getter throws.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum EModuleParameterType
    {
        Int,
        Patron,
        Tile,
        Animation,
        EnemySheet,
        TilesList,
        String,
        WeaponSheet,
        Direction
    }
}
