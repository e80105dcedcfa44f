/*
 * Borderless splash window that takes its picture, caption and icon from resources and sizes
 * itself to the picture.
 */
using System.Text;
using System.Windows.Forms;

namespace Zenledor.VDE
{
	internal partial class SplashScreenForm : Form
	{
		public SplashScreenForm()
		{
			InitializeComponent();

			// Setup Splash screen
			this.BackgroundImage = ResourceLoaderGra.GetBitmap("SplashScreen");
			this.Size = this.BackgroundImage.Size;
			this.Text = ResourceLoaderStr.GetString("MainFormText");
			this.Icon = ResourceLoaderGra.GetIcon("MainIcon");
		}
	}
}
