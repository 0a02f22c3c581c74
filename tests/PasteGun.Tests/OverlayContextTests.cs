/*
 * Drives OverlayContext through its private tray menu, reached by reflection, and checks menu
 * items, quitting and the offered entries. The update URL points at the test output folder.
 */
using System.Reflection;
using Xunit;

namespace PasteGun;

public class OverlayContextTests : IDisposable
{
    readonly OverlayContext context = new();

    /// <summary>
    /// A static constructor runs before the first instance's field initializers, so the variable is
    /// set before the context field is created.
    /// </summary>
    static OverlayContextTests() => Environment.SetEnvironmentVariable("PASTEGUN_UPDATE_URL", $"file://{AppDomain.CurrentDomain.BaseDirectory}/");

    public void Dispose() => ((Form)Field("overlay")).Dispose();

    object Field(string name) => context.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);

    ToolStripMenuItem? Item(string text) => ((NotifyIcon)Field("tray")).ContextMenuStrip.Items.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Text == text);

    [Theory]
    [InlineData("무기고")]
    [InlineData("HUD 숨기기")]
    public void ClickedItemIsChecked(string text)
    {
        Item(text)!.PerformClick();
        Assert.True(Item(text)!.Checked);
    }

    [Fact]
    public void QuitClosesTheOverlay()
    {
        Item("종료")!.PerformClick();
        Assert.Empty(Application.OpenForms);
    }

    [Theory]
    [InlineData("무기 2개")]
    [InlineData("새 버전 9.0 설치")]
    [InlineData("붙여넣기 총 제거…")]
    public void ItemIsOffered(string text)
    {
        // Pumps messages for up to ten seconds while the item is missing, failing at the deadline.
        for (var end = DateTime.Now.AddSeconds(10); Item(text) is null; Application.DoEvents())
            Assert.True(DateTime.Now < end);
    }
}
