using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Zenledor.VDETndVO
	{
	class ResourceLoaderStr
		{
		//the following code retrieves resources from the application's main assembly
		//(don't forget to set the appropriate namespace in s_rm assignment below)

		enum ThrowExceptionAction
			{
			Y = DialogResult.Yes,
			N = DialogResult.No,
			/// <summary>
			/// Q must differ from the Yes and No values so it can mean "not yet asked".
			/// </summary>
			Q = 8,
			}

		static  ResourceManager             s_rm;
		static  ThrowExceptionAction        s_action;

		public static string    GetString( string  IDS)
			{
			try
				{
				if ( s_rm == null)
					{
					s_rm = new ResourceManager("Zenledor.VDETndVO.Resources.Strings", Assembly.GetExecutingAssembly());
					s_action = ThrowExceptionAction.Q;
					}
	
				return s_rm.GetString( IDS);
				}
			catch ( MissingManifestResourceException)
				{
				if ( s_action == ThrowExceptionAction.Q)
					{
					// The dialog runs at most once per process: Yes or No is stored and reused for
					// every later missing string, so the user is not asked again.
					s_action = (ThrowExceptionAction) MessageBox.Show( IDS + "\r\nContinue?",
										"Missing string resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					}

				if ( s_action == ThrowExceptionAction.Y)
					{
					// Placeholder text wraps the key in "##" so untranslated strings stay visible
					// in the UI instead of appearing blank.
					return "##" + IDS + "##";
					}

				// Rethrows the original exception with its stack when the user chose No.
				throw;
				}
			}
		}


	class ResourceLoaderGra
		{
		//the following code retrieves resources from the application's main assembly.
		//(don't forget to set the appropriate namespace in s_rm assignment below)

		static  ResourceManager  s_rm;

		public static System.Drawing.Bitmap GetBitmap( string  IDS)
			{
			// A null key yields null rather than reaching the ResourceManager.
			if ( IDS == null)
				{
				return  null;
				}

			if ( s_rm == null)
				{
				s_rm = new ResourceManager("Zenledor.VDETndVO.Resources.Graphics", Assembly.GetExecutingAssembly());
				}

			return (System.Drawing.Bitmap) s_rm.GetObject( IDS);
			}

		public static System.Drawing.Icon GetIcon( string  IDS)
			{
			if ( IDS == null)
				{
				return  null;
				}

			if ( s_rm == null)
				{
				s_rm = new ResourceManager("Zenledor.VDETndVO.Resources.Graphics", Assembly.GetExecutingAssembly());
				}

			return (System.Drawing.Icon) s_rm.GetObject( IDS);
			}
		}
	}
