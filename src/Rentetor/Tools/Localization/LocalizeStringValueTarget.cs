namespace Rentetor.Tools.Localization
{
	/// <summary>
	/// Component receiving the localized string to display.
	/// </summary>
	public class LocalizeStringValueTarget : Rentetor.Tools.ValueTarget.ValueTarget<LocalizedStringHandler>
	{
	}
}
