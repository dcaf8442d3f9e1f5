/*
 * Checks the mouse tools on the viewport and the radio behaviour of the toolbar buttons, reading
 * camera values and render states straight from engine memory.
 */
using System;
using System.Windows.Forms;
using Xunit;

public unsafe class ToolTests
{
    [Fact]
    public void DragCameraToolTurnsMovesAndDistancesTheCamera()
    {
        using var form = Viewer.StartWith(Viewer.WriteMd2(Viewer.NewFolder(), 8, new[] { "stand01" }, "skin.png"), out var modelViewer);
        // Camera values as floats from offset 65288; the test uses entries 0, 1, 2 and 4.
        var camera = (float*)((nint)modelViewer + 65288);
        Viewer.Mouse(form, "Down", MouseButtons.Left, 100, 100);
        Viewer.Mouse(form, "Move", MouseButtons.Left, 150, 120);
        // A drag of 50 by 20 pixels gives 0.5 and 0.2, which is 0.01 per pixel.
        Assert.Equal(0.5f, camera[0], 4);
        Assert.Equal(0.2f, camera[1], 4);
        Viewer.Mouse(form, "Move", MouseButtons.Left, 150, 300);
        // At that rate a 200-pixel vertical drag would reach 2.0, but 1.5 is asserted, so entry 1
        // stops at 1.5.
        Assert.Equal(1.5f, camera[1]);
        Viewer.Mouse(form, "Up", MouseButtons.Left, 150, 300);
        Viewer.Mouse(form, "Down", MouseButtons.Middle, 100, 100);
        Viewer.Mouse(form, "Move", MouseButtons.Middle, 100, 150);
        // A middle drag of 50 pixels gives 50 × 100 × 0.002 = 10.
        Assert.Equal(50 * 100 * 0.002f, camera[4], 4);
        Viewer.Mouse(form, "Up", MouseButtons.Middle, 100, 150);
        Viewer.Mouse(form, "Down", MouseButtons.Right, 100, 100);
        Viewer.Mouse(form, "Move", MouseButtons.Right, 100, 150);
        Assert.Equal(105f, camera[2], 4);
        Viewer.Mouse(form, "Up", MouseButtons.Right, 100, 150);
        // With the value set to 5, a 100-pixel upward right drag must not take entry 2 to zero or
        // below.
        camera[2] = 5f;
        Viewer.Mouse(form, "Down", MouseButtons.Right, 100, 100);
        Viewer.Mouse(form, "Move", MouseButtons.Right, 100, 0);
        Assert.True(camera[2] > 0f);
        // The middle and right drags leave entry 0 where the left drag set it.
        Assert.Equal(0.5f, camera[0], 4);
    }

    [Fact]
    public void MaterialSelectionToolSelectsTheMaterialUnderTheCursor()
    {
        using var form = Viewer.StartWith(Viewer.WriteMd2(Viewer.NewFolder(), 8, new[] { "stand01" }, "red.png", "blue.png"), out var modelViewer);
        int width = form.Controls.Find("Ultimate3DArea", true)[0].Width;
        Viewer.Click(form, "SelectTool");
        Viewer.Mouse(form, "Down", MouseButtons.Left, width * 3 / 4, 50);
        // Picking material 1 twice still leaves a single entry.
        Viewer.Mouse(form, "Down", MouseButtons.Left, width * 3 / 4, 60);
        Assert.Equal(1, Module1.ModelViewerGetMaterialCount(modelViewer));
        Assert.Equal(1, Module1.ModelViewerGetMaterial(modelViewer, 0));
        Assert.True(Viewer.Enabled(form, "editmaterialsToolStripMenuItem"));
        Viewer.Mouse(form, "Down", MouseButtons.Left, width / 4, 50);
        Assert.Equal(0, Module1.ModelViewerGetMaterial(modelViewer, 1));
        // A right click clears the whole selection and turns Edit materials off.
        Viewer.Mouse(form, "Down", MouseButtons.Right, width / 4, 50);
        Assert.Equal(0, Module1.ModelViewerGetMaterialCount(modelViewer));
        Assert.False(Viewer.Enabled(form, "editmaterialsToolStripMenuItem"));
    }

    [Fact]
    public void ToolAndRenderingButtonsAreRadioPairs()
    {
        using var form = Viewer.Start(out var modelViewer);
        var global = (CGlobal*)(*(int*)((nint)modelViewer + 4));
        Viewer.Click(form, "WireFrameButton");
        // A second click keeps wireframe on instead of toggling it; Direct3D's fill mode 2 is
        // wireframe and 3 is solid.
        Viewer.Click(form, "WireFrameButton");
        Assert.Equal(2u, Module1.GlobalGetRenderState(global, _D3DRENDERSTATETYPE.D3DRS_FILLMODE));
        Assert.False(Viewer.Get<ToolStripButton>(form, "SolidButton").Checked);
        Viewer.Click(form, "SolidButton");
        Assert.Equal(3u, Module1.GlobalGetRenderState(global, _D3DRENDERSTATETYPE.D3DRS_FILLMODE));
        Assert.False(Viewer.Get<ToolStripButton>(form, "WireFrameButton").Checked);
        Viewer.Click(form, "SelectTool");
        Assert.False(Viewer.Get<ToolStripButton>(form, "DragCameraTool").Checked);
        Viewer.Click(form, "DragCameraTool");
        Assert.False(Viewer.Get<ToolStripButton>(form, "SelectTool").Checked);
    }
}
