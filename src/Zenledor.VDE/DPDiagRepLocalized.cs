/*
 * Resource keys for the page's caption and icon.
 */
namespace Zenledor.VDE
{
    partial class DPDiagRep
	{
        public static string CaptionResName = "DPDiagRep_Title";
		public static string IconResName    = "DiagRep";
	}
}
