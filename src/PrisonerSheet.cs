/*
 * Asset that describes a prisoner: its animation prefix, its rescue sound and its addressable
 * tile. The asset name serves as its unique id, and ToString cuts the name at the first dot.
 */
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "PrisonerSheet", menuName = "MetalSlug/LevelBuilding/PrisonerSheet")]
    public class PrisonerSheet : RentetorScriptableObject
    {
        public string UniqueId => this.name;

        public string AnimationPrefix => _animationPrefix;

        public AudioEvent RescueSfx => _rescueSfx;

        /// <summary>
        /// Null when no tile reference is assigned.
        /// </summary>
        public object TileKey => _tile?.RuntimeKey;

        [SerializeField]
        private string _animationPrefix = "prisoner";
        [SerializeField]
        private AudioEvent _rescueSfx;
        [SerializeField]
        private AssetReferenceT<MsTile> _tile;

        public override string ToString() => name.Split('.')[0];
    } 
}
