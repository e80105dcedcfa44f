/*
 * Returns true only when every character is a letter or digit, so an empty name passes.
 */
namespace Zenledor.VDEFacade
{
	public static class SQLAccountNameValidator
	{
		#region Public interface
		public static bool Validate(string accountName)
		{
			foreach (char a in accountName)
			{
				if (!char.IsLetterOrDigit(a))
					return false;
			}
			return true;
		}
		#endregion
	}
}
