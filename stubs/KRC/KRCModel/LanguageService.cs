// Stands in for the controller model's language service (the text database of the panel).
// Written for this project because the real one can't be had here.
namespace BelneVel.KRCModel
{
	/// <summary>
	/// Looks up texts by module and key. This stand-in has no text database, so every lookup
	/// misses and returns the key, as the panel does for a missing text.
	/// </summary>
	public class LanguageService
	{
		public string GetLanguageString(string module, string key)
		{
			return key;
		}

		/// <summary>
		/// The parameters would be put into the text; without a text the key is returned as it is.
		/// </summary>
		public string GetLanguageString(string module, string key, params string[] parameters)
		{
			return GetLanguageString(module, key);
		}
	}
}
