/*
 * Reads and writes fields of unmanaged viewer, material, object, camera, log and math structures
 * at fixed byte offsets, so every pointer passed in must refer to a live structure with the
 * matching layout. Several release and destructor routines free owned buffers or child objects and
 * then zero the stored pointer, so a repeated call finds null and does nothing. The material
 * texture setter keeps three things in step before it calls MaterialUpdate: the per-stage texture
 * index, the per-stage index to release later, and the used-stage count. The matrix, quaternion,
 * vector and color routines write into a caller-supplied output and return that same pointer.
 */
using System;
using System.Runtime.InteropServices;
internal partial class Module1
{
    /// <summary>
    /// Destroys the window whose handle is stored at offset 65268 and zeroes that handle. It then
    /// passes the same pointer as a CUltimate3D* to Ultimate3DRelease and sets the byte at 65272 to
    /// 1. ModelViewerDestructor checks that byte and skips these steps when it is nonzero, so a
    /// viewer released here is not destroyed a second time.
    /// </summary>
    internal static unsafe void ModelViewerRelease(CModelViewer* modelViewer)
    {
        DestroyWindow((HWND__*)(*(int*)((nint)modelViewer + 65268)));
        *(int*)((nint)modelViewer + 65268) = 0;
        Ultimate3DRelease((CUltimate3D*)modelViewer);
        *(sbyte*)((nint)modelViewer + 65272) = 1;
    }

    /// <summary>
    /// Message 2 is WM_DESTROY, which posts a quit message with exit code 0 to end the message
    /// loop. Every message, that one included, is still passed on to DefWindowProcA for default
    /// handling.
    /// </summary>
    internal static unsafe int WindowProc(HWND__* hWnd, uint Message, uint wParam, int lParam)
    {
        if (Message == 2u)
        {
            PostQuitMessage(0);
        }
        return DefWindowProcA(hWnd, Message, wParam, lParam);
    }

    /// <summary>
    /// Takes the caller's pointer by address so it can null it after freeing. A second call, or a
    /// call on a pointer that is already null, does nothing.
    /// </summary>
    internal static unsafe void SafeDeleteCharArray(sbyte** rpArray)
    {
        sbyte* array = *rpArray;
        if (array != null)
        {
            delete_array(array);
            *rpArray = null;
        }
    }

    /// <summary>
    /// Copies the four floats at offsets 0, 4, 8 and 12 one to one, keeping the component order and
    /// values unchanged.
    /// </summary>
    internal static unsafe SColor128Bit* Color128BitConstruct(SColor128Bit* color, _D3DCOLORVALUE* rColor)
    {
        *(float*)color = *(float*)rColor;
        *(float*)((nint)color + 4) = *(float*)((nint)rColor + 4);
        *(float*)((nint)color + 8) = *(float*)((nint)rColor + 8);
        *(float*)((nint)color + 12) = *(float*)((nint)rColor + 12);
        return color;
    }

    /// <summary>
    /// Reverse of Color128BitConstruct: the same four floats are copied back in the same order.
    /// </summary>
    internal static unsafe _D3DCOLORVALUE* Color128BitToD3DColor(SColor128Bit* color, _D3DCOLORVALUE* result)
    {
        *(float*)result = *(float*)color;
        *(float*)((nint)result + 4) = *(float*)((nint)color + 4);
        *(float*)((nint)result + 8) = *(float*)((nint)color + 8);
        *(float*)((nint)result + 12) = *(float*)((nint)color + 12);
        return result;
    }

    /// <summary>
    /// Each float component is multiplied by 255, capped at 255 and truncated to a byte. For
    /// example, red 0.5 gives 127.5 and stores 127, while red 1.2 gives 306 and is capped to 255.
    /// </summary>
    internal static unsafe SColor32Bit* Color128BitToColor32Bit(SColor128Bit* color, SColor32Bit* result)
    {
        float red, redRaw, green, greenRaw, blue, blueRaw, alpha;
        float alphaRaw = (float)(*(float*)((nint)color + 12) * 255d);
        if (255d < alphaRaw)
        {
            alpha = 255f;
        }
        else
        {
            alpha = alphaRaw;
        }
        blueRaw = (float)(*(float*)((nint)color + 8) * 255d);
        if (255d < blueRaw)
        {
            blue = 255f;
        }
        else
        {
            blue = blueRaw;
        }
        greenRaw = (float)(*(float*)((nint)color + 4) * 255d);
        if (255d < greenRaw)
        {
            green = 255f;
        }
        else
        {
            green = greenRaw;
        }
        redRaw = (float)(*(float*)color * 255d);
        if (255d < redRaw)
        {
            red = 255f;
        }
        else
        {
            red = redRaw;
        }
        *(sbyte*)((nint)result + 2) = (sbyte)((int)(uint)(double)red & 255);
        *(sbyte*)((nint)result + 1) = (sbyte)((int)(uint)(double)green & 255);
        *(sbyte*)result = (sbyte)((int)(uint)(double)blue & 255);
        *(sbyte*)((nint)result + 3) = (sbyte)((int)(uint)(double)alpha & 255);
        return result;
    }

    /// <summary>
    /// Closes the file stored at offset 8 if there is one. Unlike LogRelease, it does not zero the
    /// stored handle afterwards.
    /// </summary>
    internal static unsafe void LogDestructor(CLog* log)
    {
        _iobuf* file = (_iobuf*)(*(int*)((nint)log + 8));
        if (file != null)
        {
            fclose(file);
        }
    }

    /// <summary>
    /// Zeroing the handle after fclose means a later LogRelease or LogDestructor sees null and does
    /// not close the same file again.
    /// </summary>
    internal static unsafe void LogRelease(CLog* log)
    {
        _iobuf* file = (_iobuf*)(*(int*)((nint)log + 8));
        if (file != null)
        {
            fclose(file);
            *(int*)((nint)log + 8) = 0;
        }
    }

    /// <summary>
    /// Reads a texture pointer from a table of 4-byte slots that starts at offset 8. Indices above
    /// 2000 are clamped to slot 2000, so index 5000 reads the same slot as 2000, and the table is
    /// read at up to 2001 entries.
    /// </summary>
    internal static unsafe CTexture* TextureManagerGetTexture(CTextureManager* textureManager, ushort iTexture)
    {
        int index;
        if (2000u < iTexture)
        {
            index = 2000;
        }
        else
        {
            index = iTexture;
        }
        return (CTexture*)(*(int*)(index * 4 + (nint)textureManager + 8));
    }

    /// <summary>
    /// The flag is written as a single byte at offset 35, which matches the one-byte U1 marshaling
    /// of the parameter.
    /// </summary>
    internal static unsafe void ShadowReceiverSetWireframe(CShadowReceiver* shadowReceiver, [MarshalAs(UnmanagedType.U1)]
    bool Wireframe)
    {
        *(bool*)((nint)shadowReceiver + 35) = Wireframe;
    }

    /// <summary>
    /// Each stage has a current texture index at offset 82 + 2*Stage and an index to release at 164
    /// + 2*Stage. When the texture changes, the index recorded for release is released through the
    /// texture manager at offset 220 inside the structure pointed to from offset 8, and its slot is
    /// reset to 2000. With Release true, the new index becomes the one released on the next change;
    /// otherwise the release slot keeps its value.
    /// </summary>
    internal static unsafe void MaterialSetTexture(CMaterial* material, uint Stage, ushort iTexture, [MarshalAs(UnmanagedType.U1)]
    bool Release)
    {
        // The comparison is against the current index, so setting the same texture again releases
        // nothing and leaves the release slot as it was.
        if (iTexture != *(ushort*)((int)(Stage * 2u) + (nint)material + 82))
        {
            TextureManagerReleaseTexture((CTextureManager*)(*(int*)((nint)material + 8) + 220), *(ushort*)((int)(Stage * 2u) + (nint)material + 164));
            *(short*)((int)(Stage * 2u) + (nint)material + 164) = 2000;
        }
        if (Release)
        {
            *(ushort*)((int)(Stage * 2u) + (nint)material + 164) = iTexture;
        }
        *(ushort*)((int)(Stage * 2u) + (nint)material + 82) = iTexture;
        // Offset 80 holds how many stages are in use.
        ushort stageCount = *(ushort*)((nint)material + 80);
        // Clearing stage 0 switches its operation to SELECTARG2, so the untextured stage passes
        // through its second argument. Clearing the highest used stage drops it from the count.
        if (iTexture == 2000)
        {
            if (Stage == 0u)
            {
                *(int*)((nint)material + 100) = (int)_D3DTEXTUREOP.D3DTOP_SELECTARG2;
            }
            // The count drops by one, and only when the highest stage is cleared: clearing stage 1
            // of 3 in use leaves the count at 3.
            if (Stage + 1u == stageCount)
            {
                *(short*)((nint)material + 80) = (short)(stageCount - 1);
            }
        }
        else
        {
            // Offset 100 is stage 0's operation in the table MaterialSetTextureOperation writes.
            // Setting any texture while it is SELECTARG2 restores MODULATE2X, which undoes the
            // switch made when stage 0 was cleared.
            if (*(int*)((nint)material + 100) == (int)_D3DTEXTUREOP.D3DTOP_SELECTARG2)
            {
                *(int*)((nint)material + 100) = (int)_D3DTEXTUREOP.D3DTOP_MODULATE2X;
            }
            uint newStageCount;
            // The count grows to cover this stage but never shrinks here. Setting stage 2 with 1
            // stage in use makes the count 3; setting stage 0 with 3 in use leaves it at 3.
            uint usedStages = Stage + 1u;
            if (usedStages > stageCount)
            {
                newStageCount = usedStages;
            }
            else
            {
                newStageCount = stageCount;
            }
            *(short*)((nint)material + 80) = (short)newStageCount;
        }
        // MaterialUpdate runs after every field is written, so it sees the new texture, operation
        // and count together.
        MaterialUpdate(material);
    }

    /// <summary>
    /// Operations are 4-byte entries starting at offset 100, one per stage.
    /// </summary>
    internal static unsafe void MaterialSetTextureOperation(CMaterial* material, uint Stage, _D3DTEXTUREOP TextureOperation)
    {
        *(int*)((int)(Stage * 4u) + (nint)material + 100) = (int)TextureOperation;
    }

    /// <summary>
    /// Texture coordinate set numbers are 4-byte entries starting at offset 132, one per stage.
    /// </summary>
    internal static unsafe void MaterialSetTexCoordSet(CMaterial* material, uint Stage, uint TexCoordSet)
    {
        *(int*)((int)(Stage * 4u) + (nint)material + 132) = (int)TexCoordSet;
    }

    /// <summary>
    /// Reads the current-texture table that MaterialSetTexture writes, so a cleared stage returns
    /// 2000.
    /// </summary>
    internal static unsafe ushort MaterialGetTexture(CMaterial* material, ushort iStage)
    {
        return *(ushort*)(iStage * 2 + (nint)material + 82);
    }

    internal static unsafe _D3DTEXTUREOP MaterialGetTextureOperation(CMaterial* material, ushort iStage)
    {
        return (_D3DTEXTUREOP)(*(int*)(iStage * 4 + (nint)material + 100));
    }

    internal static unsafe uint MaterialGetTexCoordSet(CMaterial* material, ushort iStage)
    {
        return (uint)(*(int*)(iStage * 4 + (nint)material + 132));
    }

    internal static unsafe float ObjectGetRadius(CObject* obj)
    {
        return *(float*)((nint)obj + 128);
    }

    internal static unsafe ushort ObjectGetMaterialCount(CObject* obj)
    {
        return *(ushort*)((nint)obj + 116);
    }

    /// <summary>
    /// Offset 120 holds a pointer to an array of 4-byte material pointers. Callers keep iMaterial
    /// below the count that ObjectGetMaterialCount reads from offset 116.
    /// </summary>
    internal static unsafe CMaterial* ObjectGetMaterial(CObject* obj, ushort iMaterial)
    {
        return (CMaterial*)(*(int*)(iMaterial * 4 + *(int*)((nint)obj + 120)));
    }

    internal static unsafe ushort ObjectGetFrameCount(CObject* obj)
    {
        return *(ushort*)((nint)obj + 160);
    }

    internal static unsafe uint ObjectGetVertexCount(CObject* obj)
    {
        return (uint)(*(int*)((nint)obj + 156));
    }

    internal static unsafe ushort ObjectGetAnimationCount(CObject* obj)
    {
        return *(ushort*)((nint)obj + 162);
    }

    internal static unsafe ushort ObjectGetMeshCount(CObject* obj)
    {
        return *(ushort*)((nint)obj + 152);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjectIsLoaded(CObject* obj)
    {
        // Any nonzero byte at offset 376 counts as loaded.
        return *(byte*)((nint)obj + 376) != 0;
    }

    internal static unsafe CTextureManager* Ultimate3DGetTextureManager(CUltimate3D* ultimate3D)
    {
        // The texture manager is embedded at offset 220 of the structure pointed to from offset 4.
        // MaterialSetTexture computes the same kind of address from a material's pointer at offset
        // 8.
        return (CTextureManager*)(*(int*)((nint)ultimate3D + 4) + 220);
    }

    internal static unsafe _D3DCAPS8* Ultimate3DGetDeviceCaps(CUltimate3D* ultimate3D)
    {
        // The device caps are embedded at offset 4 of the same structure that holds the texture
        // manager.
        return (_D3DCAPS8*)(*(int*)((nint)ultimate3D + 4) + 4);
    }

    internal static unsafe ushort ModelViewerGetMaterialCount(CModelViewer* modelViewer)
    {
        return *(ushort*)((nint)modelViewer + 65444);
    }

    internal static unsafe ushort ModelViewerGetMaterial(CModelViewer* modelViewer, ushort iSelectedMaterial)
    {
        // Material numbers are 2-byte entries starting at offset 65324.
        return *(ushort*)(iSelectedMaterial * 2 + (nint)modelViewer + 65324);
    }

    /// <summary>
    /// All three camera mode setters store the cursor position in the same field at 65316, so
    /// switching any mode resets that stored position.
    /// </summary>
    internal static unsafe void ModelViewerSetRotateCamera(CModelViewer* modelViewer, [MarshalAs(UnmanagedType.U1)]
    bool RotateCamera)
    {
        *(bool*)((nint)modelViewer + 65284) = RotateCamera;
        GetCursorPos((tagPOINT*)((nint)modelViewer + 65316));
    }

    internal static unsafe void ModelViewerSetPositionCamera(CModelViewer* modelViewer, [MarshalAs(UnmanagedType.U1)]
    bool PositionCamera)
    {
        *(bool*)((nint)modelViewer + 65285) = PositionCamera;
        GetCursorPos((tagPOINT*)((nint)modelViewer + 65316));
    }

    /// <summary>
    /// Also copies the float at 65296 into 65312, capturing that value when the mode is set.
    /// </summary>
    internal static unsafe void ModelViewerSetMoveCamera(CModelViewer* modelViewer, [MarshalAs(UnmanagedType.U1)]
    bool MoveCamera)
    {
        *(bool*)((nint)modelViewer + 65286) = MoveCamera;
        GetCursorPos((tagPOINT*)((nint)modelViewer + 65316));
        *(float*)((nint)modelViewer + 65312) = *(float*)((nint)modelViewer + 65296);
    }

    /// <summary>
    /// The selected index at 65274 is clamped to 14999 before the 4-byte pointer table at offset 56
    /// is read. A stored 20000 therefore reads entry 14999.
    /// </summary>
    internal static unsafe CObject* ModelViewerGetSelectedObject(CModelViewer* modelViewer)
    {
        uint selected = *(ushort*)((nint)modelViewer + 65274);
        uint index;
        if (selected < 14999u)
        {
            index = selected;
        }
        else
        {
            index = 14999u;
        }
        return (CObject*)(*(int*)((int)(index * 4u) + (nint)modelViewer + 56));
    }

    internal static unsafe sbyte* ModelViewerGetFilePath(CModelViewer* modelViewer)
    {
        // Returns the viewer's own buffer, not a copy; ModelViewerDestructor frees it.
        return (sbyte*)(*(int*)((nint)modelViewer + 65276));
    }

    /// <summary>
    /// Allocates length + 1 bytes and stores each UTF-16 char cast to sbyte, which keeps only its
    /// low 8 bits, then writes a terminating 0. For example, "ab" gives the 3 bytes 'a', 'b', 0.
    /// The caller owns the returned buffer and can free it with SafeDeleteCharArray.
    /// </summary>
    internal static unsafe sbyte* StringToCharArray(string StringIn)
    {
        int index;
        int length = StringIn.Length;
        sbyte* result = (sbyte*)new_array((uint)(length + 1));
        index = 0;
        if (0 < length)
        {
            do
            {
                *(sbyte*)(index + (nint)result) = (sbyte)StringIn[index];
                index = index + 1;
            }
            while (index < length);
        }
        *(sbyte*)((nint)result + length) = 0;
        return result;
    }

    /// <summary>
    /// Returns an empty string for null. Otherwise each byte up to the first 0 is cast to char and
    /// appended in order.
    /// </summary>
    internal static unsafe string CharArrayToString(sbyte* StringIn)
    {
        sbyte character;
        ushort index;
        string result;
        sbyte first;
        result = "";
        if (StringIn == null)
        {
            return result;
        }
        index = 0;
        first = *StringIn;
        if (first != 0)
        {
            character = first;
            do
            {
                result = result + (char)character;
                index = (ushort)(index + 1u);
                character = *(sbyte*)(index + (nint)StringIn);
            }
            while (character != 0);
        }
        return result;
    }

    /// <summary>
    /// Same free-and-null pattern as SafeDeleteCharArray, used for byte buffers.
    /// </summary>
    internal static unsafe void SafeDeleteByteArray(sbyte** rpArray)
    {
        sbyte* array = *rpArray;
        if (array != null)
        {
            delete_array(array);
            *rpArray = null;
        }
    }

    /// <summary>
    /// Same free-and-null pattern, used for uint buffers.
    /// </summary>
    internal static unsafe void SafeDeleteUIntArray(uint** rpArray)
    {
        uint* array = *rpArray;
        if (array != null)
        {
            delete_array(array);
            *rpArray = null;
        }
    }

    /// <summary>
    /// Same free-and-null pattern, used for int buffers.
    /// </summary>
    internal static unsafe void SafeDeleteIntArray(int** rpArray)
    {
        int* array = *rpArray;
        if (array != null)
        {
            delete_array(array);
            *rpArray = null;
        }
    }

    /// <summary>
    /// Only the outer array of string pointers is freed; the strings it points to are not deleted
    /// here.
    /// </summary>
    internal static unsafe void SafeDeleteStringArray(sbyte*** rpArray)
    {
        sbyte** array = *rpArray;
        if (array != null)
        {
            delete_array(array);
            *rpArray = null;
        }
    }

    internal static unsafe void Ultimate3DDestructor(CUltimate3D* ultimate3D)
    {
    }

    /// <summary>
    /// Repeats ModelViewerRelease's steps only while the flag byte at 65272 is still 0, so a viewer
    /// that was already released skips them. The file path buffer at 65276 is freed and zeroed in
    /// either case.
    /// </summary>
    internal static unsafe void ModelViewerDestructor(CModelViewer* modelViewer)
    {
        if (*(byte*)((nint)modelViewer + 65272) == 0)
        {
            DestroyWindow((HWND__*)(*(int*)((nint)modelViewer + 65268)));
            *(int*)((nint)modelViewer + 65268) = 0;
            Ultimate3DRelease((CUltimate3D*)modelViewer);
            *(sbyte*)((nint)modelViewer + 65272) = 1;
        }
        sbyte* filePath = (sbyte*)(*(int*)((nint)modelViewer + 65276));
        if (filePath != null)
        {
            delete_array(filePath);
            *(int*)((nint)modelViewer + 65276) = 0;
        }
    }

    internal static float tanf(float _X)
    {
        return (float)Math.Tan(_X);
    }

    internal static float tan(float _X)
    {
        return (float)Math.Tan(_X);
    }

    /// <summary>
    /// Copies all 16 floats in order, so the two types share one element layout.
    /// </summary>
    internal static unsafe CMatrix4x4* Matrix4x4FromD3DMatrix(CMatrix4x4* matrix, _D3DMATRIX* rRHS)
    {
        float* target = (float*)matrix;
        float* source = (float*)rRHS;
        for (int element = 0; element < 16; element++)
        {
            target[element] = source[element];
        }
        return matrix;
    }

    /// <summary>
    /// Writes only the first three floats of the fourth row, where this layout keeps the
    /// translation; all other elements are untouched.
    /// </summary>
    internal static unsafe void Matrix4x4SetTranslation(CMatrix4x4* matrix, float x, float y, float z)
    {
        *(float*)((nint)matrix + 48) = x;
        *(float*)((nint)matrix + 52) = y;
        *(float*)((nint)matrix + 56) = z;
    }

    /// <summary>
    /// Builds a left-handed Direct3D-style perspective matrix. All 16 elements are written, so the
    /// previous contents do not matter: the listed ones are zeroed, offset 44 becomes 1 so that w
    /// takes the view-space z, and the scale and depth terms follow.
    /// </summary>
    internal static unsafe void Matrix4x4SetPerspectiveProjection(CMatrix4x4* matrix, float FieldOfViewVertical, float AspectRatio, float NearClippingPlane, float FarClippingPlane)
    {
        *(float*)((nint)matrix + 60) = 0f;
        *(float*)((nint)matrix + 52) = 0f;
        *(float*)((nint)matrix + 48) = 0f;
        *(float*)((nint)matrix + 36) = 0f;
        *(float*)((nint)matrix + 32) = 0f;
        *(float*)((nint)matrix + 28) = 0f;
        *(float*)((nint)matrix + 24) = 0f;
        *(float*)((nint)matrix + 16) = 0f;
        *(float*)((nint)matrix + 12) = 0f;
        *(float*)((nint)matrix + 8) = 0f;
        *(float*)((nint)matrix + 4) = 0f;
        *(float*)((nint)matrix + 44) = 1f;
        double depthRange, farPlane;
        // scaleY is the cotangent of half the vertical field of view. A field of view of pi/2
        // gives tan(pi/4) = 1 and so scaleY 1; with an aspect ratio of 4/3, the element at offset
        // 0 becomes 0.75.
        float scaleY = (float)(1d / (float)Math.Tan(FieldOfViewVertical * 0.5f));
        *(float*)((nint)matrix + 20) = scaleY;
        *(float*)matrix = (float)((double)scaleY / (double)AspectRatio);
        farPlane = FarClippingPlane;
        // The depth terms map the near plane to 0 and the far plane to 1 after division by w. With
        // near 1 and far 101, depthRange is 100, offset 40 gets 1.01 and offset 56 gets -1.01; z =
        // 101 then gives (102.01 - 1.01) / 101 = 1.
        depthRange = farPlane - NearClippingPlane;
        *(float*)((nint)matrix + 40) = (float)(farPlane / depthRange);
        *(float*)((nint)matrix + 56) = (float)((double)(-NearClippingPlane) * (double)FarClippingPlane / depthRange);
    }

    internal static unsafe uint GlobalGetRenderState(CGlobal* global, _D3DRENDERSTATETYPE State)
    {
        // Render states are 4-byte values indexed by the state enum, starting at offset 41936.
        return (uint)(*(int*)((int)State * 4 + (nint)global + 41936));
    }

    internal static unsafe float CameraGetFieldOfView(CCamera* camera)
    {
        return *(float*)((nint)camera + 4424);
    }

    internal static unsafe float CameraGetAspectRatio(CCamera* camera)
    {
        // When the stored ratio at 4436 is 0, the ratio is computed from the unsigned values at
        // 4500 and 4504 instead. For example, 800 and 600 give about 1.333.
        if (*(float*)((nint)camera + 4436) != 0f)
        {
            return *(float*)((nint)camera + 4436);
        }
        return (float)((double)(float)(double)(uint)(*(int*)((nint)camera + 4500)) / (double)(float)(double)(uint)(*(int*)((nint)camera + 4504)));
    }

    internal static unsafe void CameraSetFrustumCullingEnabled(CCamera* camera, [MarshalAs(UnmanagedType.U1)]
    bool FrustumCullingEnabled)
    {
        // The byte at 4420 holds the inverse of the argument: enabling culling stores 0 and
        // disabling it stores 1.
        int disabled = !FrustumCullingEnabled ? 1 : 0;
        *(sbyte*)((nint)camera + 4420) = (sbyte)disabled;
    }

    /// <summary>
    /// Each of the three object pointers at offsets 12, 16 and 20 is destroyed, freed and zeroed in
    /// turn. Null entries are skipped, so a repeated call does nothing.
    /// </summary>
    internal static unsafe void BackgroundDestructor(CBackground* background)
    {
        CObject* first = (CObject*)(*(int*)((nint)background + 12));
        if (first != null)
        {
            ObjectDestructor(first);
            delete((void*)first);
            *(int*)((nint)background + 12) = 0;
        }
        CObject* second = (CObject*)(*(int*)((nint)background + 16));
        if (second != null)
        {
            ObjectDestructor(second);
            delete((void*)second);
            *(int*)((nint)background + 16) = 0;
        }
        CObject* third = (CObject*)(*(int*)((nint)background + 20));
        if (third != null)
        {
            ObjectDestructor(third);
            delete((void*)third);
            *(int*)((nint)background + 20) = 0;
        }
    }

    /// <summary>
    /// ObjectDestructor runs before delete so the object's contents are torn down while its memory
    /// is still valid; the caller's pointer is nulled afterwards.
    /// </summary>
    internal static unsafe void SafeDeleteObject(CObject** rpPointer)
    {
        CObject* obj = *rpPointer;
        if (obj != null)
        {
            ObjectDestructor(obj);
            delete((void*)obj);
            *rpPointer = null;
        }
    }

    /// <summary>
    /// The object is always processed by ObjectDestructor. Its memory is deleted only when bit 0
    /// of flags is set, and the pointer is returned either way.
    /// </summary>
    internal static unsafe void* ObjectDeletingDestructor(CObject* obj, uint flags)
    {
        ObjectDestructor(obj);
        if ((flags & 1u) != 0u)
        {
            delete((void*)obj);
        }
        return (void*)obj;
    }

    internal static float acosf(float _X)
    {
        return (float)Math.Acos(_X);
    }

    /// <summary>
    /// Builds an affine matrix from 12 values. The fourth column is set to 0, 0, 0, 1, so _41 to
    /// _43 form the translation row.
    /// </summary>
    internal static unsafe CMatrix4x4* Matrix4x4Construct(CMatrix4x4* matrix, float _11, float _12, float _13, 
        float _21, float _22, float _23, float _31, float _32, float _33, float _41, float _42, float _43)
    {
        *(float*)matrix = _11;
        *(float*)((nint)matrix + 4) = _12;
        *(float*)((nint)matrix + 8) = _13;
        *(float*)((nint)matrix + 12) = 0f;
        *(float*)((nint)matrix + 16) = _21;
        *(float*)((nint)matrix + 20) = _22;
        *(float*)((nint)matrix + 24) = _23;
        *(float*)((nint)matrix + 28) = 0f;
        *(float*)((nint)matrix + 32) = _31;
        *(float*)((nint)matrix + 36) = _32;
        *(float*)((nint)matrix + 40) = _33;
        *(float*)((nint)matrix + 44) = 0f;
        *(float*)((nint)matrix + 48) = _41;
        *(float*)((nint)matrix + 52) = _42;
        *(float*)((nint)matrix + 56) = _43;
        *(float*)((nint)matrix + 60) = 1f;
        return matrix;
    }

    /// <summary>
    /// Copies all 16 values as given, including the fourth column.
    /// </summary>
    internal static unsafe CMatrix4x4* Matrix4x4Construct(CMatrix4x4* matrix, float _11, float _12, float _13, float _14, 
        float _21, float _22, float _23, float _24, float _31, float _32, float _33, float _34, float _41, 
        float _42, float _43, float _44)
    {
        *(float*)matrix = _11;
        *(float*)((nint)matrix + 4) = _12;
        *(float*)((nint)matrix + 8) = _13;
        *(float*)((nint)matrix + 12) = _14;
        *(float*)((nint)matrix + 16) = _21;
        *(float*)((nint)matrix + 20) = _22;
        *(float*)((nint)matrix + 24) = _23;
        *(float*)((nint)matrix + 28) = _24;
        *(float*)((nint)matrix + 32) = _31;
        *(float*)((nint)matrix + 36) = _32;
        *(float*)((nint)matrix + 40) = _33;
        *(float*)((nint)matrix + 44) = _34;
        *(float*)((nint)matrix + 48) = _41;
        *(float*)((nint)matrix + 52) = _42;
        *(float*)((nint)matrix + 56) = _43;
        *(float*)((nint)matrix + 60) = _44;
        return matrix;
    }

    /// <summary>
    /// Computes result = matrix * rRHS using row-major indexing, accumulating each element in
    /// double before rounding to float. Elements are written into result while later ones are still
    /// being computed, so result must not share memory with either input.
    /// </summary>
    internal static unsafe CMatrix4x4* Matrix4x4Multiply(CMatrix4x4* matrix, CMatrix4x4* result, CMatrix4x4* rRHS)
    {
        float* left = (float*)matrix;
        float* right = (float*)rRHS;
        float* product = (float*)result;
        for (int row = 0; row < 4; row++)
        {
            for (int column = 0; column < 4; column++)
            {
                double sum = 0d;
                for (int index = 0; index < 4; index++)
                {
                    sum += (double)left[row * 4 + index] * (double)right[index * 4 + column];
                }
                product[row * 4 + column] = (float)sum;
            }
        }
        return result;
    }

    /// <summary>
    /// Scales the first three rows by x, y and z respectively. The fourth column and the
    /// translation row are left unchanged.
    /// </summary>
    internal static unsafe void Matrix4x4Scale(CMatrix4x4* matrix, float x, float y, float z)
    {
        *(float*)matrix = (float)((double)(*(float*)matrix) * (double)x);
        *(float*)((nint)matrix + 4) = (float)((double)(*(float*)((nint)matrix + 4)) * (double)x);
        *(float*)((nint)matrix + 8) = (float)((double)x * (double)(*(float*)((nint)matrix + 8)));
        *(float*)((nint)matrix + 16) = (float)((double)(*(float*)((nint)matrix + 16)) * (double)y);
        *(float*)((nint)matrix + 20) = (float)((double)(*(float*)((nint)matrix + 20)) * (double)y);
        *(float*)((nint)matrix + 24) = (float)((double)(*(float*)((nint)matrix + 24)) * (double)y);
        *(float*)((nint)matrix + 32) = (float)((double)(*(float*)((nint)matrix + 32)) * (double)z);
        *(float*)((nint)matrix + 36) = (float)((double)z * (double)(*(float*)((nint)matrix + 36)));
        *(float*)((nint)matrix + 40) = (float)((double)(*(float*)((nint)matrix + 40)) * (double)z);
    }

    /// <summary>
    /// Returns the length of the first row's first three elements, which is the X scale of a matrix
    /// without shear. A row of 3, 4, 0 gives 5.
    /// </summary>
    internal static unsafe float Matrix4x4GetScaleX(CMatrix4x4* matrix)
    {
        double third, first;
        double second = *(float*)((nint)matrix + 4);
        first = *(float*)matrix;
        third = *(float*)((nint)matrix + 8);
        return (float)Math.Sqrt((float)(first * first + second * second + third * third));
    }

    /// <summary>
    /// Same as Matrix4x4GetScaleX, using the second row.
    /// </summary>
    internal static unsafe float Matrix4x4GetScaleY(CMatrix4x4* matrix)
    {
        double third, first;
        double second = *(float*)((nint)matrix + 20);
        first = *(float*)((nint)matrix + 16);
        third = *(float*)((nint)matrix + 24);
        return (float)Math.Sqrt((float)(first * first + second * second + third * third));
    }

    /// <summary>
    /// Same as Matrix4x4GetScaleX, using the third row.
    /// </summary>
    internal static unsafe float Matrix4x4GetScaleZ(CMatrix4x4* matrix)
    {
        double third, first;
        double second = *(float*)((nint)matrix + 36);
        first = *(float*)((nint)matrix + 32);
        third = *(float*)((nint)matrix + 40);
        return (float)Math.Sqrt((float)(first * first + second * second + third * third));
    }

    /// <summary>
    /// Each component is vector + (rVector2 - vector) * LerpFactor. A factor of 0 returns vector
    /// and 1 returns rVector2; 0.25 between 2 and 6 gives 3. Factors outside 0 to 1 extrapolate
    /// past the endpoints.
    /// </summary>
    internal static unsafe C3DVector* VectorLerp(C3DVector* vector, C3DVector* result, C3DVector* rVector2, float LerpFactor)
    {
        *(float*)result = (float)(((double)(*(float*)rVector2) - (double)(*(float*)vector)) * LerpFactor
            + *(float*)vector);
        *(float*)((nint)result + 4) = (float)(((double)(*(float*)((nint)rVector2 + 4)) - (double)(*(float*)((nint)vector + 4))) * LerpFactor
            + *(float*)((nint)vector + 4));
        *(float*)((nint)result + 8) = (float)(((double)(*(float*)((nint)rVector2 + 8)) - (double)(*(float*)((nint)vector + 8))) * LerpFactor
            + *(float*)((nint)vector + 8));
        return result;
    }

    /// <summary>
    /// Writes no field, so the four components keep whatever the memory already held.
    /// </summary>
    internal static unsafe CQuaternion* QuaternionConstruct(CQuaternion* quaternion)
    {
        return quaternion;
    }

    internal static unsafe CQuaternion* QuaternionConstruct(CQuaternion* quaternion, float x, float y, float z, float w)
    {
        *(float*)quaternion = x;
        *(float*)((nint)quaternion + 4) = y;
        *(float*)((nint)quaternion + 8) = z;
        *(float*)((nint)quaternion + 12) = w;
        return quaternion;
    }

    /// <summary>
    /// Recovers a rotation quaternion from the upper 3x3 of the matrix. Each component's magnitude
    /// is sqrt(a signed sum of the diagonal + 1) / 2, and negative sums are clamped to 0 before the
    /// square root is taken. For the identity matrix, w is sqrt(4) / 2 = 1 and x, y and z are
    /// sqrt(0) / 2 = 0.
    /// </summary>
    internal static unsafe CQuaternion* QuaternionConstruct(CQuaternion* quaternion, CMatrix4x4* rMatrix)
    {
        int zNegative;
        float zSquare, zRaw;
        int yNegative;
        float ySquare, yRaw;
        int xNegative;
        float xSquare, xRaw, wSquare, wRaw;
        double diagonal = (double)(*(float*)rMatrix) + (double)(*(float*)((nint)rMatrix + 20));
        wRaw = (float)(*(float*)((nint)rMatrix + 40) + diagonal + 1d);
        if (0d > wRaw)
        {
            wSquare = 0f;
        }
        else
        {
            wSquare = wRaw;
        }
        *(float*)((nint)quaternion + 12) = (float)Math.Sqrt(wSquare) * 0.5f;
        xRaw = (float)((double)(*(float*)rMatrix) - (double)(*(float*)((nint)rMatrix + 20)) - *(float*)((nint)rMatrix + 40) + 1d);
        if (0d > xRaw)
        {
            xSquare = 0f;
        }
        else
        {
            xSquare = xRaw;
        }
        // x takes a negative sign when the element at offset 36 exceeds the one at 24. y and z
        // below use the pairs at 8 and 32, and at 16 and 4, in the same way.
        if ((double)(*(float*)((nint)rMatrix + 36)) > (double)(*(float*)((nint)rMatrix + 24)))
        {
            xNegative = 1;
        }
        else
        {
            xNegative = 0;
        }
        *(float*)quaternion = (float)((float)Math.Sqrt(xSquare) * 0.5 * (1d - (float)xNegative * 2d));
        yRaw = (float)((double)(*(float*)((nint)rMatrix + 20)) - (double)(*(float*)rMatrix) - *(float*)((nint)rMatrix + 40) + 1d);
        if (0d > yRaw)
        {
            ySquare = 0f;
        }
        else
        {
            ySquare = yRaw;
        }
        if ((double)(*(float*)((nint)rMatrix + 8)) > (double)(*(float*)((nint)rMatrix + 32)))
        {
            yNegative = 1;
        }
        else
        {
            yNegative = 0;
        }
        *(float*)((nint)quaternion + 4) = (float)((float)Math.Sqrt(ySquare) * 0.5 * (1d - (float)yNegative * 2d));
        zRaw = (float)(*(float*)((nint)rMatrix + 40) - diagonal + 1d);
        if (0d > zRaw)
        {
            zSquare = 0f;
        }
        else
        {
            zSquare = zRaw;
        }
        if ((double)(*(float*)((nint)rMatrix + 16)) > (double)(*(float*)((nint)rMatrix + 4)))
        {
            zNegative = 1;
        }
        else
        {
            zNegative = 0;
        }
        *(float*)((nint)quaternion + 8) = (float)((float)Math.Sqrt(zSquare) * 0.5 * (1d - (float)zNegative * 2d));
        // Normalizing restores a length of 1 when the four separately computed square roots do not
        // combine exactly, for example with a scaled matrix.
        QuaternionNormalize(quaternion);
        return quaternion;
    }

    /// <summary>
    /// Divides the quaternion by its length; a quaternion of length 0 stays as it is.
    /// </summary>
    internal static unsafe void QuaternionNormalize(CQuaternion* quaternion)
    {
        float* components = (float*)quaternion;
        double length = Math.Sqrt((double)components[0] * components[0] + (double)components[1] * components[1]
            + (double)components[2] * components[2] + (double)components[3] * components[3]);
        // The length is computed once before the loop, so every component is divided by the
        // original length rather than by a partly updated one.
        for (int i = 0; length != 0d && i < 4; i++)
        {
            components[i] = (float)(components[i] / length);
        }
    }
}
