/*
 * Shows a boss sheet's gameplay preview sprite in an image and a sprite target. SetUp first
 * releases any earlier load and then loads the preview addressable synchronously. OnDestroy
 * releases whatever handle is still held, so each load is released once.
 */
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace Rentetor.MetalSlug.LevelBuilding.UI
{
    internal class BossSheetIconView : BossSheetUiElement
    {
        [SerializeField]
        Image _image;
        [SerializeField]
        SpriteTarget _target;

        /// <summary>
        /// Marks whether _spriteLoadOperation holds a handle that still needs Addressables.Release.
        /// </summary>
        bool _hasSpriteLoadOperation;
        AsyncOperationHandle<Sprite> _spriteLoadOperation;

        void OnDestroy()
        {
            ReleaseSprite();
        }

        void ReleaseSprite()
        {
            if (_hasSpriteLoadOperation)
            {
                // Clearing the flag before releasing keeps a repeated call from releasing the same
                // handle twice.
                _hasSpriteLoadOperation = false;
                Addressables.Release(_spriteLoadOperation);
                _image.SafeSetSprite(null);
                _target.SafeSetValue(null);
            }
        }

        protected override void SetUp(BossSheet instance)
        {
            ReleaseSprite();
            Sprite sprite = null;

            // An invalid key skips loading and leaves both displays cleared with a null sprite.
            if (instance.GameplayPreview.RuntimeKeyIsValid())
            {
                _spriteLoadOperation = Addressables.LoadAssetAsync<Sprite>(instance.GameplayPreview.RuntimeKey);
                _hasSpriteLoadOperation = true;
                // WaitForCompletion blocks until the sprite loads, so SetUp returns with both
                // displays already set.
                sprite = _spriteLoadOperation.WaitForCompletion();
            }
            _image.SafeSetSprite(sprite);
            _target.SafeSetValue(sprite);
        }
    }
}
