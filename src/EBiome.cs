/*
 * Names four biomes as a plain enum whose values count up from zero.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum EBiome
    {
        DesertTown,
        DesertRuins,
        Jungle,
        City,
    }
}
