/*
 * Four patron cell states, with Empty as the zero default.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum ETilePatronEntry
    {
        Empty,
        Tile,
        Covered,
        Pivot
    }
}
