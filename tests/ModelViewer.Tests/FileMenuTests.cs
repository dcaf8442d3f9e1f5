/*
 * Drives the main form through its File menu and checks both the menu states and the engine data
 * behind them, read from memory at fixed offsets of the model viewer, its model and its materials.
 * Each test starts a fresh form, most with an MD2 model written to a new folder, then acts through
 * menu clicks, scripted dialog answers or direct engine calls. Failed actions are checked by the
 * offset-56 field reading zero and the model menus staying off; saves are checked by reopening the
 * written file in a second form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

public unsafe class FileMenuTests
{
    /// <summary>
    /// The menus that need a loaded model; tests check all four together, off before a load or
    /// after a failed one and on after a good one.
    /// </summary>
    private static readonly string[] ModelMenus = { "SaveAsToolStripMenuItem", "saveScreenshotToolStripMenuItem", "EditGeometryToolStripMenuItem", "modelInfoToolStripMenuItem" };

    [Fact]
    public void StartShowsTheWindowWithTheModelMenusOff()
    {
        using var form = Viewer.Start(out var modelViewer);
        Assert.True(form.Visible);
        Assert.True(Viewer.Enabled(form, "OpenToolStripMenuItem"));
        foreach (string item in ModelMenus)
        {
            Assert.False(Viewer.Enabled(form, item), item);
        }
        Assert.False(Viewer.Enabled(form, "SaveToolStripMenuItem"));
        Assert.False(Viewer.Enabled(form, "editmaterialsToolStripMenuItem"));
        // After start the field at offset 4 is set, and the field at 65268 holds the same value as
        // the Ultimate3DArea control's handle.
        Assert.NotEqual(0, *(int*)((nint)modelViewer + 4));
        Assert.Equal(form.Controls.Find("Ultimate3DArea", true)[0].Handle.ToInt32(), *(int*)((nint)modelViewer + 65268));
    }

    [Fact]
    public void OpenReadsTheModelAndTurnsItsMenusOn()
    {
        string folder = Viewer.NewFolder();
        // Three frame names with two prefixes, stand and run, are what the count of 2 animations
        // below rests on; the two skins give the two materials.
        string model = Viewer.WriteMd2(folder, 8, new[] { "stand01", "stand02", "run01" }, "red.png", "blue.png");
        using var form = Viewer.StartWith(model, out var modelViewer);
        var obj = Viewer.Model(modelViewer);
        Assert.Equal(8u, Module1.ObjectGetVertexCount(obj));
        Assert.Equal(3, Module1.ObjectGetFrameCount(obj));
        Assert.Equal(2, Module1.ObjectGetAnimationCount(obj));
        Assert.Equal(1, Module1.ObjectGetMeshCount(obj));
        Assert.Equal(Math.Sqrt(3), Module1.ObjectGetRadius(obj), 4);
        Assert.Equal(2, Module1.ObjectGetMaterialCount(obj));
        // Material 1 keeps the skin name as written in the file, while its stage-0 texture file is
        // that name joined to the model's folder.
        Assert.Equal("blue.png", Module1.CharArrayToString((sbyte*)*(int*)((nint)Viewer.Material(modelViewer, 1) + 180)));
        Assert.Equal(Path.Combine(folder, "blue.png"), Module1.CharArrayToString(Module1.MaterialGetTextureFile(Viewer.Material(modelViewer, 1), 0)));
        Assert.Equal(model, Module1.CharArrayToString(Module1.ModelViewerGetFilePath(modelViewer)));
        foreach (string item in ModelMenus)
        {
            Assert.True(Viewer.Enabled(form, item), item);
        }
        Assert.False(Viewer.Enabled(form, "SaveToolStripMenuItem"));
    }

    [Theory]
    [InlineData("cancelled")]
    [InlineData("missing")]
    [InlineData("unknown format")]
    [InlineData("bad header")]
    [InlineData("wrong password")]
    public void OpenLoadsNothingFromABadChoice(string choice)
    {
        string folder = Viewer.NewFolder();
        string model = Viewer.WriteMd2(folder, 8, new[] { "stand01", "stand02" }, "skin.png");
        // The extension picks the case: .U3D for the password case, .3ds for the unknown-format
        // case and .md2 for the rest.
        string chosen = Path.Combine(folder, choice + (choice == "wrong password" ? ".U3D" : choice == "unknown format" ? ".3ds" : ".md2"));
        byte[] data = File.ReadAllBytes(model);
        // Byte 4 starts the MD2 version field, which a valid file sets to 8; the altered bytes are
        // written only for the bad-header case.
        data[4] = 7;
        if (choice == "unknown format")
        {
            File.Copy(model, chosen);
        }
        if (choice == "bad header")
        {
            File.WriteAllBytes(chosen, data);
        }
        if (choice == "wrong password")
        {
            Viewer.SaveU3D(model, chosen, "right");
        }
        using var form = Viewer.Start(out var modelViewer);
        if (choice == "missing")
        {
            // The file dialog refuses a missing file, so the loader gets it as OpenModel passes it.
            Module1.ModelViewerLoadModel(modelViewer, Module1.StringToCharArray(chosen), Module1.StringToCharArray(""));
        }
        else
        {
            Viewer.Open(form, choice == "cancelled" ? null : chosen, choice == "wrong password" ? "wrong" : null);
        }
        // Whatever the failure, the offset-56 field stays zero and the model menus stay off.
        Assert.Equal(0, *(int*)((nint)modelViewer + 56));
        foreach (string item in ModelMenus)
        {
            Assert.False(Viewer.Enabled(form, item), item);
        }
    }

    [Fact]
    public void FrameSliderShowsTheChosenFrame()
    {
        string folder = Viewer.NewFolder();
        using var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "run1", "run2", "run3" }, "skin.png"), out var modelViewer);
        var slider = Viewer.Get<TrackBar>(form, "trackBar1");
        Assert.True(slider.Enabled);
        // The slider sets the model's current frame; its maximum is the frame count minus one, so
        // 3 frames give 2.
        slider.Value = 1;
        Assert.Equal(1, *(ushort*)((nint)Viewer.Model(modelViewer) + Module1.ObjectCurrentFrame));
        Assert.Equal(2, slider.Maximum);
        Viewer.Open(form, Viewer.WriteMd2(folder, 8, new[] { "stand" }, "skin.png"));
        Assert.False(slider.Enabled);
    }

    /// <summary>
    /// Fills the Save as dialog and presses Save; the answer is set up before the menu click that
    /// opens the dialog.
    /// </summary>
    private static void SaveAs(Form form, string output, string password, bool exportResources)
    {
        Viewer.Answer("Save as", dialog =>
        {
            dialog.Controls["OutputFileTextBox"].Text = output;
            dialog.Controls["PasswordTextBox"].Text = password;
            ((CheckBox)dialog.Controls["ExportResourcesCheckBox"]).Checked = exportResources;
            Viewer.ClickButton(dialog, "Save");
        });
        Viewer.Click(form, "SaveAsToolStripMenuItem");
    }

    [Fact]
    public void SaveAsWritesAProtectedFileThatOpensAgainWithItsPassword()
    {
        string folder = Viewer.NewFolder(), exported = Viewer.NewFolder();
        string output = Path.Combine(exported, "saved.u3d");
        using var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01", "stand02" }, "red.png", "blue.png"), out var modelViewer);
        // An empty output name writes nothing: Save stays off and the export folder stays empty.
        SaveAs(form, "", "secret", true);
        Assert.False(Viewer.Enabled(form, "SaveToolStripMenuItem"));
        Assert.Empty(Directory.GetFiles(exported));
        *(float*)((nint)Viewer.Material(modelViewer, 1) + 16) = 0.25f;
        SaveAs(form, output, "secret", true);
        Assert.True(Viewer.Enabled(form, "SaveToolStripMenuItem"));
        // With export resources on, the skins are copied next to the output, and the reopened
        // material's texture points at that copy.
        Assert.True(File.Exists(Path.Combine(exported, "blue.png")));

        using var again = Viewer.StartWith(output, out var reopened, "secret");
        Assert.Equal(Module1.ObjectGetFrameCount(Viewer.Model(modelViewer)), Module1.ObjectGetFrameCount(Viewer.Model(reopened)));
        Assert.Equal(8u, Module1.ObjectGetVertexCount(Viewer.Model(reopened)));
        Assert.Equal(2, Module1.ObjectGetMaterialCount(Viewer.Model(reopened)));
        Assert.Equal(0.25f, *(float*)((nint)Viewer.Material(reopened, 1) + 16));
        Assert.Equal(Path.Combine(exported, "blue.png"), Module1.CharArrayToString(Module1.MaterialGetTextureFile(Viewer.Material(reopened, 1), 0)));
        // The password is case sensitive: secreT fails and leaves the offset-56 field at zero even
        // though a model was loaded before.
        Viewer.Open(again, output, "secreT");
        Assert.Equal(0, *(int*)((nint)reopened + 56));
    }

    [Fact]
    public void SaveWritesAgainToTheFileOfTheLastSaveAs()
    {
        string folder = Viewer.NewFolder(), output = Path.Combine(folder, "saved.u3d");
        using var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01", "stand02" }, "skin.png"), out var modelViewer);
        // Save As fixes the target file; reopening it shows the smooth-normals request made
        // afterwards, so the plain Save wrote there.
        SaveAs(form, output, "", false);
        Viewer.Click(form, "smoothNormalsToolStripMenuItem");
        Viewer.Click(form, "SaveToolStripMenuItem");
        Viewer.Open(form, output, "");
        Assert.Equal(Module1.RequestSmoothNormals, Viewer.Requests(modelViewer));
    }

    [Fact]
    public void SaveScreenshotWritesAnImageOfTheViewportInTheFormatOfItsExtension()
    {
        string folder = Viewer.NewFolder(), output = Path.Combine(folder, "shot.png");
        using var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01" }, "skin.png"), out var modelViewer);
        // The .png extension of the answered name decides the image format, and the image must
        // match the viewport's size.
        Viewer.AnswerFile(output, "Save As");
        Viewer.Click(form, "saveScreenshotToolStripMenuItem");
        using var image = Image.FromFile(output);
        Assert.Equal(ImageFormat.Png, image.RawFormat);
        Assert.Equal(form.Controls.Find("Ultimate3DArea", true)[0].Size, image.Size);
    }

    [Fact]
    public void QuitReleasesTheEngineOnce()
    {
        string folder = Viewer.NewFolder();
        var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01" }, "skin.png"), out var modelViewer);
        Viewer.Click(form, "QuitToolStripMenuItem");
        Assert.True(form.IsDisposed);
        // Quit clears the fields at offsets 4 and 56 that start and open had set, and sets the
        // byte at 65272.
        Assert.Equal(1, *(byte*)((nint)modelViewer + 65272));
        Assert.Equal(0, *(int*)((nint)modelViewer + 4));
        Assert.Equal(0, *(int*)((nint)modelViewer + 56));
        // Running the destructor after Quit is the second release the test name rules out;
        // afterwards the field at 65276 reads zero.
        Module1.ModelViewerDestructor(modelViewer);
        Assert.Equal(0, *(int*)((nint)modelViewer + 65276));
    }
}
