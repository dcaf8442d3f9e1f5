using System.Runtime.InteropServices;

// The native side's classes, laid out as a 32-bit C++ program lays them out. Module1 reaches
// their fields through pointers and byte offsets, so each type only fixes its size here.
[StructLayout(LayoutKind.Sequential, Size = 65448)]
public struct CModelViewer { }

[StructLayout(LayoutKind.Sequential, Size = 56)]
public struct CUltimate3D { }

[StructLayout(LayoutKind.Sequential, Size = 42960)]
public struct CGlobal { }

[StructLayout(LayoutKind.Sequential, Size = 8012)]
public struct CTextureManager { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CTexture { }

[StructLayout(LayoutKind.Sequential, Size = 380)]
public struct CObject { }

[StructLayout(LayoutKind.Sequential, Size = 188)]
public struct CMaterial { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct SColor128Bit { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _D3DCOLORVALUE { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct SColor32Bit { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
public struct CMatrix4x4 { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
public struct _D3DMATRIX { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct C3DVector { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct CQuaternion { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct tagPOINT { }

[StructLayout(LayoutKind.Sequential, Size = 212)]
public struct _D3DCAPS8 { }

[StructLayout(LayoutKind.Sequential, Size = 36)]
public struct CShadowReceiver { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct CLog { }

[StructLayout(LayoutKind.Sequential, Size = 4508)]
public struct CCamera { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct CBackground { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HWND__ { }

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct _iobuf { }

public enum _D3DTEXTUREOP
{
    D3DTOP_DISABLE = 1,
    D3DTOP_SELECTARG2 = 3,
    D3DTOP_MODULATE2X = 5
}

public enum _D3DRENDERSTATETYPE
{
    D3DRS_FILLMODE = 8
}

namespace U3DMV
{
    /// <summary>
    /// The viewer's names for the texture operations; each takes the matching Direct3D value, so
    /// a cast turns one into the other.
    /// </summary>
    public enum U3DMV_TEXTURE_OPERATION
    {
        U3DMV_TEXTURE_OPERATION_DISABLE = 1,
        U3DMV_TEXTURE_OPERATION_MULTIPLICATION = 4,
        U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_2 = 5,
        U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_4 = 6,
        U3DMV_TEXTURE_OPERATION_ADDITION = 7,
        U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128 = 8,
        U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128_2 = 9,
        U3DMV_TEXTURE_OPERATION_SUBTRACTION = 10,
        U3DMV_TEXTURE_OPERATION_DOT_PRODUCT = 24
    }
}
