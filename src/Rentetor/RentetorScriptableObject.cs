using UnityEngine;

namespace Rentetor
{
	/// <summary>
	/// Base of the studio's assets (sheets, tables, references).
	/// </summary>
	public abstract class RentetorScriptableObject : ScriptableObject
	{
		#region Public

		/// <summary>
		/// Marks the asset as changed so the editor saves it; there is nothing to save outside the
		/// editor.
		/// </summary>
		public void RentetorSetDirty(bool dirty)
		{
#if UNITY_EDITOR
			if (dirty)
			{
				UnityEditor.EditorUtility.SetDirty(this);
			}
#endif
		}

		#endregion
	}
}
