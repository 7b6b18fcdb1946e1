#if UNITY_EDITOR
#endif
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public abstract class RoomProfileCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();
    }
}
