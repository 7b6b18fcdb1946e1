/*
 * Two patron types, with Cover as the zero default value.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum EPatronType
    {
        Cover,
        AoE,
    }
}
