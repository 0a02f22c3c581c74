/*
 * Shows the overlay window at startup and surfaces its state through a tray icon whose tooltip and
 * context menu mirror the overlay's current properties. The menu is rebuilt at construction and
 * again whenever the overlay raises SettingsChanged. Quitting hides the icon, closes the overlay,
 * then ends the message loop.
 */
namespace PasteGun;

/// <summary>트레이 아이콘과 메뉴.</summary>
sealed class OverlayContext : ApplicationContext
{
    readonly Overlay overlay = new();
    readonly NotifyIcon tray = new();

    public OverlayContext()
    {
        overlay.Show();

        tray.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath) ?? SystemIcons.Application;
        tray.Visible = true;
        Refresh();
        overlay.SettingsChanged += Refresh;
    }

    void Refresh()
    {
        var status = $"붙여넣기 총 — {overlay.StatusText}";
        // Cuts the tooltip to its first 63 characters; shorter text is used as is.
        tray.Text = status.Length > 63 ? status[..63] : status;

        // A fresh menu is built on each refresh, so checked and enabled states match the overlay
        // at that moment.
        var menu = new ContextMenuStrip();
        menu.Items.Add(new ToolStripMenuItem(overlay.StatusText) { Enabled = false });
        menu.Items.Add(new ToolStripSeparator());

        // The install item and its separator appear only when an update version is known, and the
        // item stays disabled while an update is in progress.
        if (overlay.UpdateVersion is { } version)
        {
            menu.Items.Add(new ToolStripMenuItem(
                overlay.UpdateNote ?? $"새 버전 {version} 설치", null,
                (_, _) => overlay.InstallUpdate()) { Enabled = !overlay.Updating });
            menu.Items.Add(new ToolStripSeparator());
        }

        menu.Items.Add(new ToolStripMenuItem(
            overlay.PanelKeyLabel.Length > 0 ? $"무기고  {overlay.PanelKeyLabel}" : "무기고",
            null, (_, _) => overlay.TogglePanel()) { Checked = overlay.PanelOpen });

        menu.Items.Add(new ToolStripMenuItem("HUD 숨기기", null,
            (_, _) => overlay.ToggleHidden()) { Checked = overlay.HudHidden });

        menu.Items.Add(new ToolStripSeparator());

        if (overlay.KeyHint.Length > 0)
        {
            menu.Items.Add(new ToolStripMenuItem(overlay.KeyHint) { Enabled = false });
            menu.Items.Add(new ToolStripSeparator());
        }

        if (Overlay.Uninstaller is not null)
        {
            menu.Items.Add(new ToolStripMenuItem("붙여넣기 총 제거…", null, (_, _) =>
            {
                // If the uninstaller does not start, the app keeps running.
                if (!Overlay.StartUninstaller()) return;
                Quit();
            }));
            menu.Items.Add(new ToolStripSeparator());
        }

        menu.Items.Add(new ToolStripMenuItem($"버전 {Overlay.CurrentVersion}") { Enabled = false });
        menu.Items.Add(new ToolStripMenuItem("종료", null, (_, _) => Quit()));

        tray.ContextMenuStrip = menu;
    }

    void Quit()
    {
        // Hiding the icon first removes it from the tray before the loop ends.
        tray.Visible = false;
        overlay.Close();
        ExitThread();
    }
}
