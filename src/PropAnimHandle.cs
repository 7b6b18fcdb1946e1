/*
 * Animation handle for props; its only change is that it reports the table id "prop" to the base
 * class.
 */
using System;
using Rentetor.MetalSlug.Characters;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [Serializable]
    public class PropAnimHandle : AnimHandle
    {
        protected override string GetTableId() => "prop";
    }
}
