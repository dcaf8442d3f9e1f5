/*
 * Exercises the Edit materials commands on a two-skin model whose materials are both selected with
 * the material selection tool. The resulting colours, textures, stages and effect files are then
 * read back from the materials and the texture manager. Dialogs are answered by scripts set up
 * before each menu click, and a command is reopened to show that its dialog starts from the values
 * just applied. Two tests create the colour and multi-texturing dialogs directly to check their
 * conversions on their own.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModelViewer;
using U3DMV;
using Xunit;

public unsafe class MaterialTests
{
    private readonly string folder = Viewer.NewFolder();

    /// <summary>
    /// A model with two materials, both selected with the material selection tool.
    /// </summary>
    private Form1 StartWithBothSelected(out CModelViewer* modelViewer)
    {
        var form = Viewer.StartWith(Viewer.WriteMd2(folder, 8, new[] { "stand01" }, "red.png", "blue.png"), out modelViewer);
        int width = form.Controls.Find("Ultimate3DArea", true)[0].Width;
        Viewer.Click(form, "SelectTool");
        // Clicks at a quarter and at three quarters of the viewport width hit material 0 and
        // material 1, as the selection tool test shows.
        Viewer.Mouse(form, "Down", MouseButtons.Left, width / 4, 50);
        Viewer.Mouse(form, "Down", MouseButtons.Left, width * 3 / 4, 50);
        return form;
    }

    /// <summary>
    /// Looks up the texture that a material's stage points to, through the viewer's texture
    /// manager.
    /// </summary>
    private static CTexture* Texture(CModelViewer* modelViewer, ushort material, ushort stage) =>
        Module1.TextureManagerGetTexture(Module1.Ultimate3DGetTextureManager((CUltimate3D*)modelViewer), Module1.MaterialGetTexture(Viewer.Material(modelViewer, material), stage));

    [Fact]
    public void ChangeMaterialColorSetsBothColoursOfEverySelectedMaterial()
    {
        using var form = StartWithBothSelected(out var modelViewer);
        Viewer.Answer("Change material color", dialog =>
        {
            // 255, 0, 51 is read back as 1, 0, 0.2, and the emissive 0, 102, 0 as 0, 0.4, 0.
            dialog.Controls["DiffusePanel"].BackColor = Color.FromArgb(255, 0, 51);
            dialog.Controls["EmissivePanel"].BackColor = Color.FromArgb(0, 102, 0);
            ((TrackBar)dialog.Controls["TransparencyTrackBar"]).Value = 40;
            Viewer.ClickButton(dialog, "Apply");
        });
        Viewer.Click(form, "changeMaterialColorToolStripMenuItem");
        for (ushort i = 0; i < 2; i++)
        {
            var values = (float*)Viewer.Material(modelViewer, i);
            // Floats 3 to 6 take the diffuse colour and alpha, and floats 15 to 17 the emissive
            // colour; transparency 40 is expected as alpha 152/255.
            Assert.Equal(new[] { 1f, 0f, 0.2f, 152 / 255f }, new[] { values[3], values[4], values[5], values[6] });
            Assert.Equal(new[] { 0f, 0.4f, 0f }, new[] { values[15], values[16], values[17] });
        }
        int transparency = 0;
        Color diffuse = Color.Empty;
        // Reopening the dialog must show the applied transparency and diffuse colour again.
        Viewer.Answer("Change material color", dialog =>
        {
            transparency = ((TrackBar)dialog.Controls["TransparencyTrackBar"]).Value;
            diffuse = dialog.Controls["DiffusePanel"].BackColor;
            dialog.Close();
        });
        Viewer.Click(form, "changeMaterialColorToolStripMenuItem");
        Assert.Equal(40, transparency);
        Assert.Equal(Color.FromArgb(255, 0, 51).ToArgb(), diffuse.ToArgb());
    }

    [Fact]
    public void TransparencyGoesToAlphaAndBack()
    {
        // Every transparency from 0 to 100 must survive the trip to alpha and back, so no two
        // steps may end on the same alpha.
        for (int transparency = 0; transparency <= 100; transparency++)
        {
            Color diffuse = Color.White, emissive = Color.Black;
            using (var dialog = new FChangeMaterialColor(diffuse, emissive))
            {
                Viewer.Get<TrackBar>(dialog, "TransparencyTrackBar").Value = transparency;
                // The colours it fills in are the only input of the second dialog, so they must
                // carry the transparency.
                Assert.False(dialog.GetCollectedData(ref diffuse, ref emissive));
            }
            using (var dialog = new FChangeMaterialColor(diffuse, emissive))
            {
                Assert.Equal(transparency, Viewer.Get<TrackBar>(dialog, "TransparencyTrackBar").Value);
            }
        }
    }

    [Fact]
    public void ChangeMaterialTextureGivesEverySelectedMaterialItsOwnReference()
    {
        using var form = StartWithBothSelected(out var modelViewer);
        string first = Path.Combine(folder, "first.png"), second = Path.Combine(folder, "second.png");
        File.Copy(Path.Combine(folder, "red.png"), first);
        // Two files with the same content but different paths, so the second change is seen by its
        // path.
        File.Copy(first, second);
        Viewer.AnswerFile(first);
        Viewer.Click(form, "changeMaterialtextureToolStripMenuItem");
        var texture = Texture(modelViewer, 0, 0);
        // The texture starts with a pointer to its path; both materials share one texture id, and
        // the int after the path reads 2, one for each selected material.
        Assert.Equal(first, Module1.CharArrayToString((sbyte*)*(int*)texture));
        Assert.Equal(Module1.MaterialGetTexture(Viewer.Material(modelViewer, 0), 0), Module1.MaterialGetTexture(Viewer.Material(modelViewer, 1), 0));
        Assert.Equal(2, *(int*)((nint)texture + 4));
        ushort firstId = Module1.MaterialGetTexture(Viewer.Material(modelViewer, 0), 0);
        Viewer.AnswerFile(second);
        Viewer.Click(form, "changeMaterialtextureToolStripMenuItem");
        // Moving both materials to the second file leaves the first texture unused, and the
        // manager no longer returns it.
        Assert.True(Module1.TextureManagerGetTexture(Module1.Ultimate3DGetTextureManager((CUltimate3D*)modelViewer), firstId) == null);
        Assert.Equal(second, Module1.CharArrayToString(Module1.MaterialGetTextureFile(Viewer.Material(modelViewer, 1), 0)));
        // Loading a missing file returns 2000, the same id an emptied stage reads in the
        // multi-texturing test.
        Assert.Equal(2000, Module1.TextureManagerLoadTexture(Module1.Ultimate3DGetTextureManager((CUltimate3D*)modelViewer), Module1.StringToCharArray(first + ".missing")));
    }

    [Fact]
    public void ChangeMultiTexturingSetsEveryStageOfTheSelectedMaterials()
    {
        using var form = StartWithBothSelected(out var modelViewer);
        string texture = Path.Combine(folder, "detail.png");
        File.Copy(Path.Combine(folder, "red.png"), texture);
        bool[] visible = null;
        Viewer.Answer("Change multi texturing", dialog =>
        {
            var rows = ((DataGridView)dialog.Controls["TexturingDataGridView"]).Rows;
            // Visibility is taken before the edits; entry 2 is read again after row 1 gets a
            // texture, so only its later state is checked.
            visible = rows.Cast<DataGridViewRow>().Select(row => row.Visible).ToArray();
            rows[1].Cells[1].Value = texture;
            // Cells are stage, file, a column that is read back as null, texture coordinate set
            // and operation, as the row read back below shows.
            rows[1].Cells[3].Value = "2";
            rows[1].Cells[4].Value = "Addition";
            visible[2] = rows[2].Visible;
            Viewer.ClickButton(dialog, "Apply");
        });
        Viewer.Click(form, "changemultiTexturingToolStripMenuItem");
        // After row 1 is filled, rows 0 to 2 show while rows 3 to 7 stay hidden.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false }, visible);
        for (ushort i = 0; i < 2; i++)
        {
            var material = Viewer.Material(modelViewer, i);
            Assert.Equal(texture, Module1.CharArrayToString(Module1.MaterialGetTextureFile(material, 1)));
            Assert.Equal(2u, Module1.MaterialGetTexCoordSet(material, 1));
            Assert.Equal((_D3DTEXTUREOP)U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION, Module1.MaterialGetTextureOperation(material, 1));
            Assert.Equal(2, *(ushort*)((nint)material + 80));
        }
        // Stage 0 keeps its skin while stage 1 is set.
        Assert.Equal(Path.Combine(folder, "red.png"), Module1.CharArrayToString(Module1.MaterialGetTextureFile(Viewer.Material(modelViewer, 1), 0)));
        object[] shown = null;
        Viewer.Answer("Change multi texturing", dialog =>
        {
            shown = ((DataGridView)dialog.Controls["TexturingDataGridView"]).Rows[1].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value).ToArray();
            dialog.Close();
        });
        Viewer.Click(form, "changemultiTexturingToolStripMenuItem");
        Assert.Equal(new object[] { "1", texture, null, "2", "Addition" }, shown);
        Viewer.Answer("Change multi texturing", dialog =>
        {
            ((DataGridView)dialog.Controls["TexturingDataGridView"]).Rows[1].Cells[1].Value = null;
            Viewer.ClickButton(dialog, "Apply");
        });
        Viewer.Click(form, "changemultiTexturingToolStripMenuItem");
        Assert.Equal(2000, Module1.MaterialGetTexture(Viewer.Material(modelViewer, 0), 1));
        Assert.Equal(1, *(ushort*)((nint)Viewer.Material(modelViewer, 0) + 80));
    }

    [Fact]
    public void TextureOperationLabelsTurnBackIntoTheirOperations()
    {
        ushort texCoordSet = 0;
        var operation = U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DISABLE;
        // A one-stage dialog built on locals only, to reach its private conversion methods.
        using var dialog = new FChangeMultiTexturing(1, new[] { "" }, &texCoordSet, &operation);
        foreach (U3DMV_TEXTURE_OPERATION each in Enum.GetValues(typeof(U3DMV_TEXTURE_OPERATION)))
        {
            string label = (string)Viewer.Call(dialog, "TextureOperationEnumToString", each);
            // Labels are upper-cased before being turned back, so the lookup must accept that case
            // for every operation.
            Assert.Equal(each, Viewer.Call(dialog, "TextureOperationStringToEnum", label.ToUpper()));
        }
    }

    [Fact]
    public void ApplyShaderEffectKeepsTheEffectFileOnEverySelectedMaterial()
    {
        using var form = StartWithBothSelected(out var modelViewer);
        string effect = Path.Combine(folder, "glow.fx");
        File.WriteAllText(effect, "technique T {}");
        Viewer.AnswerFile(effect);
        Viewer.Click(form, "applyShaderEffectfromFileToolStripMenuItem");
        // The file dialog refuses a missing file, so the engine gets it as the handler passes it.
        Module1.MaterialLoadEffect(Viewer.Material(modelViewer, 1), Module1.StringToCharArray(effect + ".missing"));
        for (ushort i = 0; i < 2; i++)
        {
            // The pointer at offset 184 of each material leads to its effect path.
            Assert.Equal(effect, Module1.CharArrayToString((sbyte*)*(int*)((nint)Viewer.Material(modelViewer, i) + 184)));
        }
    }

    [Fact]
    public void SelectedMaterialInformationListsNamesIndicesAndTextures()
    {
        using var form = StartWithBothSelected(out var modelViewer);
        string[] values = null;
        Viewer.Answer("Material information", dialog =>
        {
            var grid = (DataGridView)dialog.Controls.Find("MaterialDataGridView", true)[0];
            values = grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[1].Value).ToArray();
            dialog.Close();
        });
        Viewer.Click(form, "selectedMaterialInformationToolStripMenuItem");
        // Each material fills three rows, name, index and texture path, in selection order.
        Assert.Equal(new[] { "red.png", "0", Path.Combine(folder, "red.png"), "blue.png", "1", Path.Combine(folder, "blue.png") }, values.Take(6));
    }
}
