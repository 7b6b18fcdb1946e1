/*
 * Asset type that can be created from the difficulty menu; it declares no fields or behaviour of
 * its own.
 */
using UnityEngine;
using Rand = Rentetor.Tools.RandomHelper;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "RoomProfileDifficulty", menuName = "MetalSlug/Difficulty/RoomProfileDifficulty")]
    public class RoomProfileDifficulty : RentetorScriptableObject
    {
    }
}
