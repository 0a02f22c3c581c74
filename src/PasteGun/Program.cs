/*
 * Lets only the process holding the named mutex run: a second launch returns at once, otherwise
 * the tray context runs until it quits.
 */
namespace PasteGun;

internal static class Program
{
    [STAThread]
    static void Main()
    {
        using var mutex = new Mutex(true, "PasteGun.SingleInstance", out bool owned);
        if (!owned) return;

        ApplicationConfiguration.Initialize();
        Application.Run(new OverlayContext());
    }
}
