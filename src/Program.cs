/*
 * Builds the viewer's native block, lends it to the main form for the whole message loop, then
 * destroys and frees it after the form closes.
 */
using System;
using System.Windows.Forms;

namespace ModelViewer
{
    internal static class Program
    {
        [STAThread]
        private static unsafe void Main()
        {
            Application.EnableVisualStyles();
            CModelViewer* modelViewer = Module1.ModelViewerConstruct((CModelViewer*)Module1.new_array((uint)sizeof(CModelViewer)));
            Application.Run(new Form1(modelViewer));
            // Runs before delete_array, which puts the block back on a free list for reuse.
            Module1.ModelViewerDestructor(modelViewer);
            Module1.delete_array(modelViewer);
        }
    }
}
