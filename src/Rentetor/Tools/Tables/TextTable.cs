namespace Rentetor.Tools.Tables
{
	/// <summary>
	/// Base of the assets that hold a text for each T.
	/// </summary>
	public abstract class TextTable<T> : RentetorScriptableObject
	{
	}
}
