#if UNITY_EDITOR
using System;
using UnityEditor;
#endif
using Rentetor.Tools.Audio;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class ModuleParameter : ScriptableObject
    {
        public EModuleParameterType Type => _type;
        public EPatronType PatronType => _patronType;
        public string Name => _name;

        [SerializeField]
        private EModuleParameterType _type;
        [SerializeField]
        private EPatronType _patronType;
        [SerializeField]
        private string _name;

        #if UNITY_EDITOR
        private bool ShowPatronType => _type == EModuleParameterType.Patron;
        #endif

        internal void SetName(string name)
        {
            _name = name;
        }
        
        public override string ToString() => Name;
    }
}
