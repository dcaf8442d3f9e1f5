using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ModelViewer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the viewer as Main does and drives it as a user would: menu items are clicked, and the
/// dialogs they open are answered from a timer running in the dialog's own message loop.
/// </summary>
internal static unsafe class Viewer
{
    public static Form1 Start(out CModelViewer* modelViewer)
    {
        modelViewer = Module1.ModelViewerConstruct((CModelViewer*)Module1.new_array((uint)sizeof(CModelViewer)));
        var form = new Form1(modelViewer);
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static Form1 StartWith(string model, out CModelViewer* modelViewer, string password = null)
    {
        var form = Start(out modelViewer);
        Open(form, model, password);
        return form;
    }

    public static void Open(Form1 form, string model, string password = null)
    {
        AnswerFile(model);
        if (password != null)
        {
            Answer("Password", dialog => { dialog.Controls.OfType<TextBox>().First().Text = password; ClickButton(dialog, "OK"); });
        }
        Click(form, "OpenToolStripMenuItem");
    }

    public static T Get<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    public static object Call(object owner, string name, params object[] arguments) =>
        owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);

    public static void Click(Form owner, string item) => Get<ToolStripItem>(owner, item).PerformClick();

    public static bool Enabled(Form owner, string item) => Get<ToolStripItem>(owner, item).Enabled;

    public static void ClickButton(Control dialog, string text) =>
        dialog.Controls.OfType<Button>().First(button => button.Text == text).PerformClick();

    /// <summary>
    /// Answers the modal dialog with that title, or of that class, when it shows.
    /// </summary>
    public static void Answer(string title, Action<Form> answer)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible && (form.Text == title || form.GetType().Name == title));
            if (dialog != null)
            {
                timer.Dispose();
                answer(dialog);
            }
        };
        timer.Start();
    }

    /// <summary>
    /// Answers a file dialog with the path, or cancels it when the path is null.
    /// </summary>
    public static void AnswerFile(string path, string title = "Open") => Answer(title, dialog =>
    {
        if (path != null)
        {
            dialog.Controls.OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
        }
        dialog.Controls.OfType<Button>().First(button => button.Text == (path == null ? "Cancel" : title == "Open" ? "Open" : "Save")).PerformClick();
    });

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Writes a .md2 model with a cube's corners cycling through its vertices, each frame scaled by
    /// its number, and a blank image file for each skin.
    /// </summary>
    public static string WriteMd2(string folder, int vertices, string[] frames, params string[] skins)
    {
        int frameSize = 40 + vertices * 4, skinOffset = 68, frameOffset = skinOffset + 64 * skins.Length;
        int end = frameOffset + frameSize * frames.Length;
        var writer = new BinaryWriter(new MemoryStream());
        writer.Write(Encoding.ASCII.GetBytes("IDP2"));
        foreach (int value in new[] { 8, 16, 16, frameSize, skins.Length, vertices, 0, 0, 0, frames.Length, skinOffset, end, end, frameOffset, end, end })
        {
            writer.Write(value);
        }
        foreach (string skin in skins)
        {
            writer.Write(Encoding.ASCII.GetBytes("models/" + skin.PadRight(64 - 7, '\0')));
            File.Copy("box.png", Path.Combine(folder, skin), true);
        }
        for (int frame = 0; frame < frames.Length; frame++)
        {
            foreach (float value in new[] { frame + 1f, frame + 1f, frame + 1f, 0f, 0f, 0f })
            {
                writer.Write(value);
            }
            writer.Write(Encoding.ASCII.GetBytes(frames[frame].PadRight(16, '\0')));
            for (int vertex = 0; vertex < vertices; vertex++)
            {
                writer.Write(new byte[] { (byte)(vertex & 1), (byte)(vertex >> 1 & 1), (byte)(vertex >> 2 & 1), 0 });
            }
        }
        string path = Path.Combine(folder, "model" + Guid.NewGuid().ToString("N") + ".md2");
        File.WriteAllBytes(path, ((MemoryStream)writer.BaseStream).ToArray());
        return path;
    }

    public static CObject* Model(CModelViewer* modelViewer) => Module1.ModelViewerGetSelectedObject(modelViewer);

    public static CMaterial* Material(CModelViewer* modelViewer, ushort material) => Module1.ObjectGetMaterial(Model(modelViewer), material);

    public static ushort Requests(CModelViewer* modelViewer) => *(ushort*)((nint)Model(modelViewer) + Module1.ObjectRequests);

    /// <summary>
    /// Saves the model as .u3d through the engine, from a viewer of its own.
    /// </summary>
    public static void SaveU3D(string model, string output, string password)
    {
        using (var form = StartWith(model, out var modelViewer))
        {
            sbyte* file = Module1.StringToCharArray(output), secret = Module1.StringToCharArray(password);
            Module1.ModelViewerSaveModel(modelViewer, file, secret, false);
            Module1.delete_array(file);
            Module1.delete_array(secret);
        }
    }

    /// <summary>
    /// A mouse button pressed (or released) on the 3D area with the cursor at x, y of the area.
    /// </summary>
    public static void Mouse(Form1 form, string action, MouseButtons button, int x, int y)
    {
        var area = form.Controls.Find("Ultimate3DArea", true)[0];
        Cursor.Position = area.PointToScreen(new System.Drawing.Point(x, y));
        typeof(Control).GetMethod("OnMouse" + action, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(area, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
    }
}
