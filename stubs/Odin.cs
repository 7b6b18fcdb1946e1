// Stand-in for Odin Inspector's Sirenix.Utilities extensions (the plugin is not shipped here).
namespace Sirenix.Utilities
{
	public static class UnityExtensions
	{
		/// <summary>True for null and for a destroyed Unity object.</summary>
		public static bool SafeIsUnityNull(this object obj) => obj == null || (obj is UnityEngine.Object o && o == null);
	}
}
