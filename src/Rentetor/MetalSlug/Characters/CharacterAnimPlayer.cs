using UnityEngine;

namespace Rentetor.MetalSlug.Characters
{
	/// <summary>
	/// Loops an animation on a sprite renderer: while ticking, each Update shows the frame due at
	/// the time elapsed since the loop started.
	/// </summary>
	[AddComponentMenu("MetalSlug/Characters/CharacterAnimPlayer")]
	public class CharacterAnimPlayer : MonoBehaviour
	{
		#region Serialized Fields

		[SerializeField]
		private SpriteRenderer _renderer = default;

		[SerializeField]
		private float _framesPerSecond = 12f;

		#endregion Serialized Fields


		#region Data Members

		private OrientedMsAnimation _anim = null;

		private float _elapsed = 0f;

		private bool _ticking = false;

		#endregion Data Members


		#region Properties

		public SpriteRenderer Renderer => _renderer;

		#endregion Properties


		#region Public

		/// <summary>
		/// Plays the animation in a loop; it starts over from its first frame when restart is set or
		/// when it is not the animation already playing.
		/// </summary>
		public void Loop(OrientedMsAnimation anim, bool flipX, bool restart)
		{
			if (restart || anim != _anim)
			{
				_elapsed = 0f;
			}

			_anim = anim;
			_renderer.flipX = flipX;
		}

		public void InitTick()
		{
			_ticking = true;
		}

		/// <summary>
		/// The last frame shown stays on the renderer.
		/// </summary>
		public void StopTick()
		{
			_ticking = false;
		}

		#endregion


		#region Messages

		private void Update()
		{
			if (_ticking == false || _anim == null || _anim.Sprites.IsNullOrEmpty())
			{
				return;
			}

			int frame = Mathf.FloorToInt(_elapsed * _framesPerSecond) % _anim.Sprites.Count;
			_renderer.sprite = _anim.Sprites[frame];
			_elapsed += Time.deltaTime;
		}

		#endregion
	}
}
