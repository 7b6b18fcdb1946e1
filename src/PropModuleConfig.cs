/*
 * Lists the module parameters that a prop module exposes. ToString keeps the asset name up to the
 * first dot, and EditorLabel also strips the spaces, so "Big Crate.v2" becomes "BigCrate".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "PropModuleConfig", menuName = "MetalSlug/LevelBuilding/PropModuleConfig")]
    public class PropModuleConfig : RentetorScriptableObject
    {
        public List<ModuleParameter> Parameters => _parameters;
        public string EditorLabel => ToString().Replace(" ", string.Empty);
        
        [SerializeField]
        private List<ModuleParameter> _parameters;

        public override string ToString() => name.Split('.')[0];
    } 
}
