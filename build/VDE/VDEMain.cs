// The entry of VDE.exe: Zenledor.VDE.Program is compiled into the library, because the
// client's own code reads Program.WorkLevel and the registration.
namespace Zenledor.VDE.Start
{
    static class VDEMain
    {
        [System.STAThread]
        static void Main()
        {
            Zenledor.VDE.Program.Main();
        }
    }
}
