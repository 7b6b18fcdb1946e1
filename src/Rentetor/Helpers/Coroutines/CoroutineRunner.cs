using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
	/// <summary>
	/// Empty behaviour owning the coroutines started through CoroutineHelper.
	/// </summary>
	internal class CoroutineRunner : MonoBehaviour
	{
	}
}
