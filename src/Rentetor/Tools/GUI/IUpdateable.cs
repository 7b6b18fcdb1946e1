using System;

namespace Rentetor.Tools.GUI
{
	/// <summary>
	/// Object that tells listeners when it changes; toggle true subscribes the callback, false
	/// unsubscribes it.
	/// </summary>
	public interface IUpdateable
	{
		void RegisterUpdateCallback(Action callback, bool toggle);
	}
}
