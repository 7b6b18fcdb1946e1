/*
 * Empty component type that declares no fields or behaviour of its own.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class LevelBuilder : MonoBehaviour
    {
    } 
}
