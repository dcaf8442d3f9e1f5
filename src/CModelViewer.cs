using System;
using System.Runtime.InteropServices;

/// <summary>
/// The viewer's own native class CModelViewer: its model slot, selection and camera.
/// </summary>
internal partial class Module1
{
    internal static unsafe CModelViewer* ModelViewerConstruct(CModelViewer* modelViewer)
    {
        for (int i = 0; i < sizeof(CModelViewer); i++)
        {
            ((byte*)modelViewer)[i] = 0;
        }
        *(float*)((nint)modelViewer + 65296) = 100f;
        return modelViewer;
    }

    /// <summary>
    /// Replaces the model in the selected slot by the one in the file. When it does not load, the
    /// slot stays empty. The selection of the old model is dropped either way.
    /// </summary>
    internal static unsafe void ModelViewerLoadModel(CModelViewer* modelViewer, sbyte* FileName, sbyte* Password)
    {
        int* slot = (int*)((nint)modelViewer + 56 + Math.Min((int)*(ushort*)((nint)modelViewer + 65274), 14999) * 4);
        CObject* obj = (CObject*)*slot;
        SafeDeleteObject(&obj);
        *slot = 0;
        *(short*)((nint)modelViewer + 65444) = 0;
        obj = (CObject*)new_array((uint)sizeof(CObject));
        ObjectLoad(obj, (CGlobal*)*(int*)((nint)modelViewer + 4), FileName, Password);
        if (!ObjectIsLoaded(obj))
        {
            SafeDeleteObject(&obj);
            return;
        }
        *slot = (int)obj;
        SafeDeleteCharArray((sbyte**)((nint)modelViewer + 65276));
        *(int*)((nint)modelViewer + 65276) = (int)StringToCharArray(CharArrayToString(FileName));
    }

    /// <summary>
    /// Follows the mouse while a camera drag is on: rotating turns yaw and pitch by the cursor's
    /// travel, positioning moves the look-at point across the view, and moving sets the distance
    /// from the distance at the press and the vertical travel since then.
    /// </summary>
    internal static unsafe void ModelViewerUpdateCamera(CModelViewer* modelViewer)
    {
        int* cursor = stackalloc int[2];
        int* last = (int*)((nint)modelViewer + 65316);
        // Yaw, pitch, distance and the look-at point.
        float* camera = (float*)((nint)modelViewer + 65288);
        GetCursorPos((tagPOINT*)cursor);
        float travelX = cursor[0] - last[0], travelY = cursor[1] - last[1];
        if (*(bool*)((nint)modelViewer + 65286))
        {
            camera[2] = Math.Max(*(float*)((nint)modelViewer + 65312) + travelY * 0.1f, 0.1f);
        }
        if (*(bool*)((nint)modelViewer + 65284))
        {
            camera[0] += travelX * 0.01f;
            // Held short of straight up and down, where the view direction would turn over.
            camera[1] = Math.Max(-1.5f, Math.Min(1.5f, camera[1] + travelY * 0.01f));
        }
        if (*(bool*)((nint)modelViewer + 65285))
        {
            float step = camera[2] * 0.002f;
            camera[3] -= (float)Math.Cos(camera[0]) * travelX * step;
            camera[4] += travelY * step;
            camera[5] += (float)Math.Sin(camera[0]) * travelX * step;
        }
        if (*(bool*)((nint)modelViewer + 65284) || *(bool*)((nint)modelViewer + 65285))
        {
            last[0] = cursor[0];
            last[1] = cursor[1];
        }
    }

    /// <summary>
    /// Select false clears the material selection; true adds the material under the cursor when it
    /// is not selected yet and there is room.
    /// </summary>
    internal static unsafe void ModelViewerSelectMaterial(CModelViewer* modelViewer, [MarshalAs(UnmanagedType.U1)]
    bool Select)
    {
        ushort* count = (ushort*)((nint)modelViewer + 65444);
        int material = Select ? Ultimate3DPickMaterial((CUltimate3D*)modelViewer, ModelViewerGetSelectedObject(modelViewer)) : -1;
        if (!Select)
        {
            *count = 0;
        }
        for (ushort i = 0; i < *count; i++)
        {
            if (ModelViewerGetMaterial(modelViewer, i) == material)
            {
                return;
            }
        }
        if (material >= 0 && *count < 60)
        {
            *(ushort*)((nint)modelViewer + 65324 + *count * 2) = (ushort)material;
            ++*count;
        }
    }
}
