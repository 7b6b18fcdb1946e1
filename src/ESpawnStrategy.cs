/*
 * Three spawn selection strategies, with WeightedRandom as the zero default.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum ESpawnStrategy
    {
        WeightedRandom,
        TrueRandom,
        PickHighestWeight,
    }
}
