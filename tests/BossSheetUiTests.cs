/*
 * Tests a boss selection screen. Load builds an inactive root holding a BossSheetUi, with an icon
 * child (the icon view, its Image and a SpriteTarget) and a name child that is switched off on its
 * own. It wires these together, activates the root and steps once. Each boss sheet's preview key
 * is registered with its own sprite, so the assertions can compare exact instances. The tests
 * check that selecting a boss updates both the image and the sprite target, that an unknown boss
 * clears the name and the preview, and when the icon view's preview load handle stops being valid.
 */
using System;
using System.Reflection;
using Rentetor.MetalSlug.LevelBuilding.UI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

namespace Rentetor.MetalSlug.LevelBuilding.Tests
{
	public class BossSheetUiTests : IDisposable
	{
		GameObject _root;
		BossSheetUi _ui;
		BossSheetIconView _icon;
		Image _image;
		SpriteTarget _sprite;
		LocalizeStringValueTarget _name;
		/// <summary>
		/// The crab's name text is the only entry in the boss table. The name view must hand this
		/// exact handler to its target, and the worm has no entry, so the worm's name comes out
		/// null.
		/// </summary>
		readonly LocalizedStringHandler _crabName = new LocalizedStringHandler();
		readonly BossSheet _crab = Boss("crab", "crab.preview");
		readonly BossSheet _worm = Boss("worm", "worm.preview");
		readonly Sprite _crabPreview = Preview("crab.preview"), _wormPreview = Preview("worm.preview");

		static BossSheet Boss(string name, string preview)
		{
			BossSheet boss = Scene.Asset<BossSheet>(name);
			Host.SetField(boss, "_gameplayPreviewRef", new AssetReferenceAtlasedSprite(preview));
			return boss;
		}

		static Sprite Preview(string key)
		{
			Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
			Addressables.Register(key, sprite);
			return sprite;
		}

		// A selection screen as its scene loads: the UI showing the referenced crab, an icon view and a name view below it.
		void Load()
		{
			BossSheetReference reference = Scene.Asset<BossSheetReference>("selected.boss");
			Host.SetField(reference, "_object", _crab);
			BossTextTable table = Scene.Asset<BossTextTable>("boss.texts");
			Host.SetField(table, "_entries", new[] { new AssetListTextTable<BossSheet>.Entry { asset = _crab, text = _crabName } });
			// The root is switched off while components are added and their fields set, and it is
			// activated only after everything is wired.
			_root = new GameObject("BossSelection");
			_root.SetActive(false);
			_ui = _root.AddComponent<BossSheetUi>();
			Host.SetField(_ui, "_reference", reference);
			GameObject icon = Scene.Child("Icon", _root.transform);
			_icon = icon.AddComponent<BossSheetIconView>();
			_image = icon.AddComponent<Image>();
			_sprite = icon.AddComponent<SpriteTarget>();
			Host.SetField(_icon, "_image", _image);
			Host.SetField(_icon, "_target", _sprite);
			GameObject name = Scene.Child("Name", _root.transform);
			// This child is turned off on its own, so activating the root does not by itself make
			// it active.
			name.SetActive(false);
			BossSheetNameView nameView = name.AddComponent<BossSheetNameView>();
			_name = name.AddComponent<LocalizeStringValueTarget>();
			Host.SetField(nameView, "_table", table);
			Host.SetField(nameView, "_text", _name);
			_root.SetActive(true);
			Host.Step();
		}

		/// <summary>
		/// Reads the icon view's private _spriteLoadOperation by reflection, so a test can keep the
		/// current handle and check IsValid on it after later selections.
		/// </summary>
		AsyncOperationHandle<Sprite> Handle() => (AsyncOperationHandle<Sprite>)typeof(BossSheetIconView)
			.GetField("_spriteLoadOperation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_icon);

		/// <summary>
		/// Destroy returns at once for an object that is already destroyed or was never created.
		/// That covers the test that destroys the root itself and any test that fails before Load
		/// assigns it.
		/// </summary>
		public void Dispose() => Object.Destroy(_root);

		[Fact]
		public void BossSelectionUi()
		{
			Load();
			Assert.Same(_crabPreview, _image.sprite);
			Assert.Same(_crabPreview, _sprite.Value);
			Assert.Same(_crabName, _name.Value);
			// Selecting a sheet directly, without going through the reference, must switch both
			// the image and the sprite target to the worm's preview.
			_ui.Select(_worm);
			Assert.Same(_wormPreview, _image.sprite);
			Assert.Same(_wormPreview, _sprite.Value);
		}

		[Fact]
		public void MissingBossClearsNameAndPreview()
		{
			Load();
			_ui.Select(_worm);
			Assert.Null(_name.Value);
			// This sheet has no preview field set and no table entry, so it should clear both the
			// image and the sprite target.
			_ui.Select(Scene.Asset<BossSheet>("ghost"));
			Assert.Null(_image.sprite);
			Assert.Null(_sprite.Value);
		}

		[Fact]
		public void PreviewReleasedWhenReplacedAndOnDestroy()
		{
			Load();
			AsyncOperationHandle<Sprite> crab = Handle();
			_ui.Select(_worm);
			AsyncOperationHandle<Sprite> worm = Handle();
			// Loading the worm's preview releases the crab's handle, while the new handle stays
			// valid.
			Assert.False(crab.IsValid());
			Assert.True(worm.IsValid());
			// A released handle throws if released again: after a boss without preview, loading the next releases nothing.
			_ui.Select(Scene.Asset<BossSheet>("ghost"));
			Assert.False(worm.IsValid());
			_ui.Select(_crab);
			crab = Handle();
			// Destroying the root must release the handle loaded by the last selection.
			Object.Destroy(_root);
			Assert.False(crab.IsValid());
		}
	}
}
