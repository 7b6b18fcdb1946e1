/*
 * Serializable entry that pairs an addressable tile reference with its integer grid offset from a
 * pivot.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [Serializable]
    public class CompositeTileEntryRef
    {
        public AssetReferenceT<MsTile> tileRef;
        public Vector2Int offsetFromPivot;
    }
}
