using Rentetor.MetalSlug.Weapons;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[CreateAssetMenu(fileName = "BossModuleSheet", menuName = "MetalSlug/LevelBuilding/BossModuleSheet")]
	public class BossModuleSheet : RentetorScriptableObject
	{
        #region Serialized Fields

        [SerializeField]
		private bool _destructible = false;

		[SerializeField]
		private int _hp = 0;

		[SerializeField]
		private string _animationPrefix = default;

		[SerializeField]
		private AoEPatron _targettablePatron = null;

		[SerializeField]
		private AoEPatron _alternativeTargettablePatron = null;

		[SerializeField]
		private List<WeaponSheet> _weapons = default;

        #endregion Serialized Fields


        #region Properties

        #if UNITY_EDITOR

        private bool ShowCreatePatron => _targettablePatron == null;
        private bool ShowCreateAltPatron => _alternativeTargettablePatron == null;

        #endif

		public bool Destructible => _destructible;

		public int HP => _hp;

		public string AnimationPrefix => _animationPrefix;

		public List<WeaponSheet> Weapons => _weapons;

		#endregion Properties

		#region Methods

		public AoEPatron GetPatron(bool alt)
		{
			return alt ? _alternativeTargettablePatron : _targettablePatron;
		}

		#endregion
	}
}
