/*
 * Borderless, always-on-top HUD form with no taskbar entry that loads the lines of 무기고.txt, found
 * beside the executable, into a hidden list, and checks the base URL from PASTEGUN_UPDATE_URL for
 * a newer version. Toggling the list or the form, and each update step, raises SettingsChanged so
 * a listener can re-read the public properties. The same WebClient serves the version check and
 * the setup download.
 */
using System.Diagnostics;
using System.Net;

namespace PasteGun;

/// <summary>HUD와 무기고.</summary>
sealed class Overlay : Form
{
    readonly ListBox armory = new() { Visible = false, Top = 23 };
    readonly WebClient web = new() { BaseAddress = Environment.GetEnvironmentVariable("PASTEGUN_UPDATE_URL") };

    public Overlay()
    {
        FormBorderStyle = FormBorderStyle.None;
        TopMost = true;
        ShowInTaskbar = false;
        Size = new(120, 119);
        // A missing file leaves the list empty; otherwise each line becomes one item.
        if (Beside("무기고.txt") is { } path) armory.Items.AddRange(File.ReadAllLines(path));
        // The label text is read once here, so it shows the count after loading and is not
        // refreshed later.
        Controls.AddRange([new Label { Text = StatusText }, armory]);
        CheckForUpdate();
    }

    public event Action? SettingsChanged;
    public string StatusText => $"무기 {armory.Items.Count}개";
    public string PanelKeyLabel => "";
    public string KeyHint => "";
    public bool PanelOpen { get; private set; }
    public bool HudHidden => !Visible;
    public Version? UpdateVersion { get; private set; }
    public string? UpdateNote { get; private set; }
    public bool Updating => web.IsBusy;
    public static Version CurrentVersion => typeof(Overlay).Assembly.GetName().Version;
    public static string? Uninstaller => Beside("unins000.exe");

    /// <summary>
    /// Returns the full path in the application folder only when that file exists, otherwise null.
    /// </summary>
    static string? Beside(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) is var path && File.Exists(path) ? path : null;

    void Changed() => SettingsChanged?.Invoke();

    public void TogglePanel()
    {
        armory.Visible = PanelOpen = !PanelOpen;
        Changed();
    }

    public void ToggleHidden()
    {
        Visible = !Visible;
        Changed();
    }

    async void CheckForUpdate()
    {
        // With no configured URL the method returns before raising SettingsChanged.
        if (web.BaseAddress == "") return;
        try
        {
            // Any download or parse failure is swallowed, which leaves UpdateVersion null.
            var version = Version.Parse(await web.DownloadStringTaskAsync("version.txt"));
            if (version > CurrentVersion) UpdateVersion = version;
        }
        catch
        {
        }
        Changed();
    }

    public async void InstallUpdate()
    {
        var setup = Path.GetTempPath() + "PasteGun-Setup.exe";
        var download = web.DownloadFileTaskAsync("PasteGun-Setup.exe", setup);
        // This is raised before awaiting, so listeners can see Updating as true while the download
        // runs.
        Changed();
        try
        {
            await download;
            Process.Start(setup, "/SILENT");
            Application.Exit();
        }
        catch (Exception ex)
        {
            UpdateNote = $"업데이트 실패: {ex.Message}";
        }
        Changed();
    }

    public static bool StartUninstaller()
    {
        try
        {
            // Any exception from starting the process yields false instead of propagating.
            return Process.Start(Uninstaller) is not null;
        }
        catch
        {
            return false;
        }
    }
}
