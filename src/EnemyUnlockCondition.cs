/*
 * Abstract asset type whose subclasses report whether their enemy unlock condition currently
 * holds.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public abstract class EnemyUnlockCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();
    }
}
