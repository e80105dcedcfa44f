/*
 * Looks up strings and graphics embedded in the executing assembly, creating one ResourceManager
 * per class on first use. When a string lookup hits a missing manifest, the user is asked once
 * whether to continue. That answer then decides every later miss: it either returns a marked key
 * or rethrows.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Zenledor.VDEaxShaftCLVO
{
	internal class ResourceLoaderStr
	{

		private static ResourceManager s_rm;
		/// <summary>
		/// Y and N equal DialogResult.Yes (6) and No (7), so the MessageBox result casts straight
		/// in. Q (8) means the user has not been asked yet.
		/// </summary>
		private enum ThrowExceptionAction
		{
			Y = 6,
			N = 7,
			Q = 8
		}
		private static ThrowExceptionAction s_action;

		public static string GetString(string IDS)
		{
			try
			{
				if(s_rm == null)
				{
					s_rm = new ResourceManager("Zenledor.VDEaxShaftCLVO.Resources.Strings", Assembly.GetExecutingAssembly());
					s_action = ThrowExceptionAction.Q;
				}
				return s_rm.GetString(IDS);
			}
			catch (MissingManifestResourceException e)
			{
				// Only the first missing resource prompts. After a Yes or No answer, the choice
				// sticks for the rest of the process.
				if(s_action == ThrowExceptionAction.Q)
					s_action = (ThrowExceptionAction)MessageBox.Show(IDS + "\r\nContinue?", "Missing string resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (s_action == ThrowExceptionAction.Y)
					return "##" + IDS + "##";
				else
					throw e;
			}
		}
	}


	internal class ResourceLoaderGra
	{

		private static ResourceManager s_rm;

		/// <summary>
		/// Returns null for a null key without creating the manager. GetIcon below shares the same
		/// manager, and a resource of another type fails the cast.
		/// </summary>
		public static Bitmap GetBitmap(string IDS)
		{
			if(IDS == null) return null;

			if(s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDEaxShaftCLVO.Resources.Graphics", Assembly.GetExecutingAssembly());
			}
			return (Bitmap)s_rm.GetObject(IDS);
		}

		public static Icon GetIcon(string IDS)
		{
			if(IDS == null) return null;

			if(s_rm == null)
			{
				s_rm = new ResourceManager("Zenledor.VDEaxShaftCLVO.Resources.Graphics", Assembly.GetExecutingAssembly());
			}
			return (Icon)s_rm.GetObject(IDS);
		}

	}

}
