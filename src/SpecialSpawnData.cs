/*
 * Empty asset type; SpecialSpawn compares instances by reference and prints their name.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(menuName = "MetalSlug/LevelBuilding/SpecialSpawnData")]
    public class SpecialSpawnData : RentetorScriptableObject
    {
    }
}
