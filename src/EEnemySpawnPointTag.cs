/*
 * Lists spawn point tags in area, enemy-type and special groups, with Unspecified first so that it
 * takes the zero default.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public enum EEnemySpawnPointTag
    {
        Unspecified,

        // Area tags
        Highground,
        Cover,
        Secondary,
        Objective,

        // EnemyType tags
        Artillery,
        Mortar,
        Melee,
        Vehicle,
        Scout,
        Torch,
        Gatling,
        Mine,
        Rifleman,
        Bazooka,

        // Special
        Sarubia,
        DiCokka,
        Bradley,
        Mutated,
        LastTarget,
    }
}
