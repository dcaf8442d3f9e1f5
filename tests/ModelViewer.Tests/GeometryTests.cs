/*
 * Checks the Edit geometry menu: each command records its request on the loaded model, and
 * commands do nothing without a model. Frames are appended only from a model with the same vertex
 * count, and the level-of-detail list grows only until it is full. State is read from the model's
 * memory through the offsets Module1 exposes.
 */
using System;
using Xunit;

public unsafe class GeometryTests
{
    [Theory]
    [InlineData("recalculateNormalsToolStripMenuItem", Module1.RequestNormals)]
    [InlineData("smoothNormalsToolStripMenuItem", Module1.RequestSmoothNormals)]
    [InlineData("addInverseTangentSpaceMatricesToolStripMenuItem", Module1.RequestTangentSpace)]
    [InlineData("enableVertextweeningToolStripMenuItem", Module1.RequestVertexTweening)]
    [InlineData("createShadowOptimizedGeometryToolStripMenuItem", Module1.RequestShadowGeometry)]
    [InlineData("applyCelshadingToolStripMenuItem", Module1.RequestCelShading)]
    public void EditGeometryRecordsTheRequestOnTheModel(string item, ushort request)
    {
        // Each item is clicked on a fresh model, so the request read back holds only that item's
        // value.
        using var form = Viewer.StartWith(Viewer.WriteMd2(Viewer.NewFolder(), 8, new[] { "stand01" }, "skin.png"), out var modelViewer);
        Viewer.Click(form, item);
        Assert.Equal(request, Viewer.Requests(modelViewer));
    }

    [Fact]
    public void EditGeometryWithoutAModelDoesNothing()
    {
        using var form = Viewer.Start(out var modelViewer);
        foreach (string handler in new[] { "recalculateNormalsToolStripMenuItem_Click", "enableVertextweeningToolStripMenuItem_Click", "addLevelOfDetailLoDToolStripMenuItem_Click" })
        {
            // The handlers are called directly because their menu items are off without a model;
            // none may load anything into the offset-56 field.
            Viewer.Call(form, handler, null, EventArgs.Empty);
        }
        Assert.Equal(0, *(int*)((nint)modelViewer + 56));
    }

    [Fact]
    public void AddFrameFromModelAppendsTheFramesOfAModelWithTheSameVertexCount()
    {
        string folder = Viewer.NewFolder();
        using var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01", "stand02" }, "skin.png"), out var modelViewer);
        // 2 frames plus 3 from a model with the same 8 vertices give 5, and the slider's maximum
        // follows as 4.
        Viewer.AnswerFile(Viewer.WriteMd2(folder, 8, new[] { "run01", "run02", "run03" }, "skin.png"));
        Viewer.Click(form, "addFrameFromModelToolStripMenuItem");
        Assert.Equal(5, Module1.ObjectGetFrameCount(Viewer.Model(modelViewer)));
        Assert.Equal(4, Viewer.Get<System.Windows.Forms.TrackBar>(form, "trackBar1").Maximum);
        // A 4-vertex model cannot lend frames to the 8-vertex one, so the count stays 5.
        Viewer.AnswerFile(Viewer.WriteMd2(folder, 4, new[] { "run01" }, "skin.png"));
        Viewer.Click(form, "addFrameFromModelToolStripMenuItem");
        Assert.Equal(5, Module1.ObjectGetFrameCount(Viewer.Model(modelViewer)));
    }

    /// <summary>
    /// Sets distance and detail in the dialog, then either adds or closes; closing must add
    /// nothing.
    /// </summary>
    private static void AddLevelOfDetail(System.Windows.Forms.Form form, decimal distance, decimal detail, string button)
    {
        Viewer.Answer("Add level of detail", dialog =>
        {
            ((System.Windows.Forms.NumericUpDown)dialog.Controls["CameraDistanceUpDown"]).Value = distance;
            ((System.Windows.Forms.NumericUpDown)dialog.Controls["DetailUpDown"]).Value = detail;
            if (button == "Add")
            {
                Viewer.ClickButton(dialog, button);
            }
            else
            {
                dialog.Close();
            }
        });
        Viewer.Click(form, "addLevelOfDetailLoDToolStripMenuItem");
    }

    [Fact]
    public void AddLevelOfDetailAppendsToTheListWhileItHasRoom()
    {
        using var form = Viewer.StartWith(Viewer.WriteMd2(Viewer.NewFolder(), 8, new[] { "stand01" }, "skin.png"), out var modelViewer);
        var obj = (nint)Viewer.Model(modelViewer);
        AddLevelOfDetail(form, 12.5m, 40, "Add");
        AddLevelOfDetail(form, 30, 20, "Close");
        Assert.Equal(1, *(ushort*)(obj + Module1.ObjectLoDCount));
        Assert.Equal(12.5f, *(float*)(obj + Module1.ObjectLoDList));
        // List entries are 8 bytes apiece: a float distance followed by an int detail.
        Assert.Equal(40, *(int*)(obj + Module1.ObjectLoDList + 4));
        // Fills the list: the first entry plus ObjectMaxLoD − 1 more, with distances 21 up to 20 +
        // ObjectMaxLoD − 1.
        for (int i = 1; i < Module1.ObjectMaxLoD; i++)
        {
            AddLevelOfDetail(form, 20 + i, 10, "Add");
        }
        // A further add at distance 99 is dropped once the list is full, so the last entry keeps
        // its own distance.
        AddLevelOfDetail(form, 99, 5, "Add");
        Assert.Equal(Module1.ObjectMaxLoD, *(ushort*)(obj + Module1.ObjectLoDCount));
        Assert.Equal(20f + Module1.ObjectMaxLoD - 1, *(float*)(obj + Module1.ObjectLoDList + (Module1.ObjectMaxLoD - 1) * 8));
    }
}
