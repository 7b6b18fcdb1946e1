using Rentetor.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Fx
{
	/// <summary>
	/// Plays effects as sprite objects. The effects' art is not part of the project, so each one
	/// shows a blank placeholder sprite named after its animation.
	/// </summary>
	public static class FxPlayer
	{
		#region Public

		/// <summary>
		/// Spawns one sprite object per config, all at once; they stay one frame and are then
		/// destroyed.
		/// </summary>
		public static IEnumerator PlayParallel(List<FxConfig> fxs)
		{
			using (PoolableList<GameObject>.Pool(out List<GameObject> instances))
			{
				foreach (FxConfig fx in fxs)
				{
					instances.Add(Spawn(fx));
				}

				yield return null;

				foreach (GameObject instance in instances)
				{
					Object.Destroy(instance);
				}
			}
		}

		public static Sprite EditorPreview(FxConfig fx)
		{
			return CreatePlaceholder(fx.animName);
		}

		#endregion


		#region Private

		private static GameObject Spawn(FxConfig fx)
		{
			var gameObject = new GameObject(fx.instanceName);
			gameObject.transform.position = fx.worldPos;
			var renderer = gameObject.AddComponent<SpriteRenderer>();
			renderer.sprite = CreatePlaceholder(fx.animName);
			renderer.flipX = fx.flip;
			renderer.sortingLayerName = fx.sortingLayer;
			renderer.sortingOrder = fx.sortingOrder;
			return gameObject;
		}

		/// <summary>
		/// A one-pixel blank sprite standing for the missing art.
		/// </summary>
		private static Sprite CreatePlaceholder(string animName)
		{
			var texture = new Texture2D(1, 1) { name = animName };
			var sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			sprite.name = animName;
			return sprite;
		}

		#endregion
	}
}
