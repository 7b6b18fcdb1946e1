using System;

namespace Rentetor.Tools
{
	/// <summary>
	/// Marks types the editor initializes on load; it has no effect at runtime.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SafeInitializeOnLoadAttribute : Attribute
	{
	}
}
