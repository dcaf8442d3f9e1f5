/*
 * Checks what the Help menu and model info show by catching each dialog as it opens and reading
 * its text, plus one quaternion check.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class HelpTests
{
    /// <summary>
    /// Returns the text of the dialog the item opens, closing the dialog so the click can return.
    /// </summary>
    private static string Shown(Form form, string item, string title)
    {
        string text = null;
        Viewer.Answer(title, dialog =>
        {
            // The dialog's text: its labels, or the message a message box keeps.
            text = string.Join("\n", dialog.Controls.OfType<Label>().Select(label => label.Text)
                .Concat(dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(dialog))));
            dialog.Close();
        });
        Viewer.Click(form, item);
        return text;
    }

    [Fact]
    public void ModelInfoShowsThePathAndCountsOfTheModel()
    {
        string model = Viewer.WriteMd2(Viewer.NewFolder(), 8, new[] { "stand01", "stand02" }, "red.png", "blue.png");
        using var form = Viewer.StartWith(model, out var modelViewer);
        string text = Shown(form, "modelInfoToolStripMenuItem", "Model info");
        // Two frames share one prefix, so 1 animation; the radius is cut to four characters of √3,
        // giving 1.73.
        Assert.Contains("File: " + model + "\nMeshes: 1\nVertices: 8\nMaterials: 2\nFrames: 2\nAnimations: 1\nRadius: " + Math.Sqrt(3).ToString().Substring(0, 4), text);
    }

    [Fact]
    public void HelpOpensThePageFromItsResource()
    {
        using var form = Viewer.Start(out var modelViewer);
        bool shown = false;
        Viewer.Answer("FHelpFile", dialog =>
        {
            // The help dialog counts as shown when it holds exactly one HelpBrowser control.
            shown = dialog.Controls.Find("HelpBrowser", true).Length == 1;
            dialog.Close();
        });
        Viewer.Click(form, "helpToolStripMenuItem1");
        Assert.True(shown);
        // Mono's WebBrowser has no engine to hand the page back, so it is read from the resource.
        string page = (string)new System.ComponentModel.ComponentResourceManager(typeof(ModelViewer.FHelpFile)).GetObject("ModelViewer");
        Assert.Contains("Drag camera tool", page);
    }

    [Fact]
    public void AboutShowsTheVersion()
    {
        using var form = Viewer.Start(out var modelViewer);
        Assert.Contains("Version " + Application.ProductVersion, Shown(form, "aboutToolStripMenuItem", "About"));
    }

    [Fact]
    public void QuaternionFromAScaledMatrixIsNormalised()
    {
        var matrix = stackalloc float[16];
        var quaternion = stackalloc float[4];
        // Every non-zero entry is 2 or −2, so the matrix is scaled; the quaternion built from it
        // must still have length 1 to five decimal places.
        Module1.Matrix4x4Construct((CMatrix4x4*)matrix, 0, 2, 0, -2, 0, 0, 0, 0, 2, 0, 0, 0);
        Module1.QuaternionConstruct((CQuaternion*)quaternion, (CMatrix4x4*)matrix);
        Assert.Equal(1.0, Math.Sqrt(quaternion[0] * quaternion[0] + quaternion[1] * quaternion[1] + quaternion[2] * quaternion[2] + quaternion[3] * quaternion[3]), 5);
    }
}
