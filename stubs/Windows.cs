// Stand-in for the Windows API calls of the native side, carried out on Windows Forms.
using System;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Disposes the control with that handle; returns 0 when there is none.
    /// </summary>
    internal static unsafe int DestroyWindow(HWND__* hWnd)
    {
        Control control = Control.FromHandle((IntPtr)hWnd);
        if (control == null)
        {
            return 0;
        }
        control.Dispose();
        return 1;
    }

    internal static unsafe int GetCursorPos(tagPOINT* lpPoint)
    {
        System.Drawing.Point position = Cursor.Position;
        *(int*)lpPoint = position.X;
        *(int*)((nint)lpPoint + 4) = position.Y;
        return 1;
    }

    internal static void PostQuitMessage(int nExitCode)
    {
        Application.ExitThread();
    }

    internal static unsafe int DefWindowProcA(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return 0;
    }
}
