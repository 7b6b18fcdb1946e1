using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
	/// <summary>
	/// List of abilities that sheets gather level by level.
	/// </summary>
	[Serializable]
	public class Abilities
	{
		[SerializeField]
		private List<Ability> _abilities = new List<Ability>();

		/// <summary>
		/// Appends these abilities to the list, which is not cleared.
		/// </summary>
		public void Fill(List<Ability> abilities)
		{
			abilities.AddRange(_abilities);
		}

		/// <summary>
		/// Appends the other set's abilities to this one.
		/// </summary>
		public void Add(Abilities abilities)
		{
			_abilities.AddRange(abilities._abilities);
		}
	}
}
