/*
 * Two fallback strategy values, with AnythingGoes as the zero default.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum EFallbackStrategy
    {
        AnythingGoes,
        ConfiguredOnly
    }
}
