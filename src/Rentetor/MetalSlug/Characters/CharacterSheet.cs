/*
 * Asset giving a character a sprite and the prefix that starts its animation ids; both serialized
 * fields are exposed read-only through properties, which return them as stored.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Characters
{
	[CreateAssetMenu(fileName = "CharacterSheet", menuName = "MetalSlug/Characters/CharacterSheet")]
	public class CharacterSheet : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private Sprite _sprite = default;

		/// <summary>
		/// Prefix of the character's animation ids.
		/// </summary>
		[SerializeField]
		private string _prefix = default;

		#endregion Serialized Fields


		#region Properties

		public Sprite Sprite => _sprite;

		public string Prefix => _prefix;

		#endregion Properties
	}
}
