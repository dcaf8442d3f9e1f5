// Stand-in for the 3D engine under the viewer and its Direct3D 8 device. Objects, materials and
// textures live in native memory in the layout the viewer reads, and each request is carried out
// on that memory; the device is plain: nothing is drawn here.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

internal partial class Module1
{
    // The stand-in's own fields of a CObject (+164 to +375): the engine's global block, the frame
    // shown, the geometry requests made so far (one bit each) and the level of detail list of
    // (camera distance float, level int) pairs.
    internal const int ObjectGlobal = 164, ObjectCurrentFrame = 168, ObjectRequests = 170, ObjectLoDCount = 172, ObjectLoDList = 176;
    internal const int ObjectMaxLoD = 16;
    internal const ushort RequestNormals = 1, RequestSmoothNormals = 2, RequestTangentSpace = 4, RequestVertexTweening = 8,
        RequestShadowGeometry = 16, RequestCelShading = 32;

    /// <summary>
    /// Starts the engine: the global block with the device caps, the texture manager and the render
    /// states, and the viewport size.
    /// </summary>
    internal static unsafe void Ultimate3DInitialize(CUltimate3D* ultimate3D, int Width, int Height)
    {
        CGlobal* global = (CGlobal*)new_array((uint)sizeof(CGlobal));
        // MaxSimultaneousTextures of the caps at +4.
        *(int*)((nint)global + 4 + 152) = 8;
        GlobalSetRenderState(global, _D3DRENDERSTATETYPE.D3DRS_FILLMODE, 3);
        *(int*)((nint)ultimate3D + 4) = (int)global;
        ModelViewerResize((CModelViewer*)ultimate3D, Width, Height);
    }

    /// <summary>
    /// Releases the engine: every object in the table, every texture and the global block.
    /// </summary>
    internal static unsafe void Ultimate3DRelease(CUltimate3D* ultimate3D)
    {
        nint global = *(int*)((nint)ultimate3D + 4);
        if (global == 0)
        {
            return;
        }
        for (int i = 0; i < 15000; i++)
        {
            CObject* obj = (CObject*)(*(int*)((nint)ultimate3D + 56 + i * 4));
            SafeDeleteObject(&obj);
            *(int*)((nint)ultimate3D + 56 + i * 4) = 0;
        }
        CTextureManager* textureManager = Ultimate3DGetTextureManager(ultimate3D);
        for (ushort i = 0; i < 2000; i++)
        {
            CTexture* texture = TextureManagerGetTexture(textureManager, i);
            if (texture != null)
            {
                *(int*)((nint)texture + 4) = 1;
                TextureManagerReleaseTexture(textureManager, i);
            }
        }
        delete_array((void*)global);
        *(int*)((nint)ultimate3D + 4) = 0;
    }

    /// <summary>
    /// The object's destructor: its materials with the textures they hold, and its arrays.
    /// </summary>
    internal static unsafe void ObjectDestructor(CObject* obj)
    {
        for (ushort i = 0; i < ObjectGetMaterialCount(obj); i++)
        {
            CMaterial* material = ObjectGetMaterial(obj, i);
            CTextureManager* textureManager = (CTextureManager*)(*(int*)((nint)material + 8) + 220);
            for (int stage = 0; stage < 8; stage++)
            {
                TextureManagerReleaseTexture(textureManager, *(ushort*)((nint)material + 164 + stage * 2));
            }
            delete_array((void*)*(int*)((nint)material + 180));
            delete_array((void*)*(int*)((nint)material + 184));
            delete_array(material);
        }
        delete_array((void*)*(int*)((nint)obj + 120));
        *(int*)((nint)obj + 120) = 0;
        *(short*)((nint)obj + 116) = 0;
    }

    /// <summary>
    /// Drops one reference to the texture; the last one frees it and empties its slot.
    /// </summary>
    internal static unsafe void TextureManagerReleaseTexture(CTextureManager* textureManager, ushort iTexture)
    {
        CTexture* texture = TextureManagerGetTexture(textureManager, iTexture);
        if (texture != null && --*(int*)((nint)texture + 4) == 0)
        {
            delete_array((void*)*(int*)texture);
            delete_array(texture);
            *(int*)((nint)textureManager + 8 + iTexture * 4) = 0;
        }
    }

    /// <summary>
    /// Loads a texture file: a path already held gains a reference and keeps its id, else it takes
    /// the first free slot. A missing file or a full manager gives 2000, no texture.
    /// </summary>
    internal static unsafe ushort TextureManagerLoadTexture(CTextureManager* textureManager, sbyte* FileName)
    {
        string path = CharArrayToString(FileName);
        int free = 2000;
        if (!File.Exists(path))
        {
            return 2000;
        }
        for (ushort i = 0; i < 2000; i++)
        {
            CTexture* texture = TextureManagerGetTexture(textureManager, i);
            if (texture == null)
            {
                free = Math.Min(free, i);
            }
            else if (CharArrayToString((sbyte*)*(int*)texture) == path)
            {
                ++*(int*)((nint)texture + 4);
                return i;
            }
        }
        if (free < 2000)
        {
            CTexture* texture = (CTexture*)new_array((uint)sizeof(CTexture));
            *(int*)texture = (int)StringToCharArray(path);
            *(int*)((nint)texture + 4) = 1;
            *(int*)((nint)textureManager + 8 + free * 4) = (int)texture;
        }
        return (ushort)free;
    }

    /// <summary>
    /// The file of the texture on the stage; null when the stage has none.
    /// </summary>
    internal static unsafe sbyte* MaterialGetTextureFile(CMaterial* material, ushort iStage)
    {
        CTexture* texture = TextureManagerGetTexture((CTextureManager*)(*(int*)((nint)material + 8) + 220), MaterialGetTexture(material, iStage));
        return texture == null ? null : (sbyte*)*(int*)texture;
    }

    /// <summary>
    /// A new material: white, opaque, no emission, no texture, stage 0 passing the colour through.
    /// </summary>
    internal static unsafe CMaterial* MaterialConstruct(CGlobal* global, string Name)
    {
        CMaterial* material = (CMaterial*)new_array((uint)sizeof(CMaterial));
        *(int*)((nint)material + 8) = (int)global;
        for (int i = 0; i < 4; i++)
        {
            *(float*)((nint)material + 12 + i * 4) = 1f;
        }
        for (int stage = 0; stage < 8; stage++)
        {
            *(short*)((nint)material + 82 + stage * 2) = 2000;
            *(short*)((nint)material + 164 + stage * 2) = 2000;
            MaterialSetTextureOperation(material, (uint)stage, stage == 0 ? _D3DTEXTUREOP.D3DTOP_SELECTARG2 : _D3DTEXTUREOP.D3DTOP_DISABLE);
        }
        *(int*)((nint)material + 180) = (int)StringToCharArray(Name);
        return material;
    }

    /// <summary>
    /// An existing effect file: the material keeps a copy of its path. Otherwise nothing changes.
    /// </summary>
    internal static unsafe void MaterialLoadEffect(CMaterial* material, sbyte* FileName)
    {
        string path = CharArrayToString(FileName);
        if (File.Exists(path))
        {
            delete_array((void*)*(int*)((nint)material + 184));
            *(int*)((nint)material + 184) = (int)StringToCharArray(path);
        }
    }

    /// <summary>
    /// Sends the material's state to the device; there is none here.
    /// </summary>
    internal static unsafe void MaterialUpdate(CMaterial* material)
    {
    }

    internal static unsafe void GlobalSetRenderState(CGlobal* global, _D3DRENDERSTATETYPE State, uint Value)
    {
        *(int*)((int)State * 4 + (nint)global + 41936) = (int)Value;
    }

    /// <summary>
    /// Renders the scene; with no device nothing is drawn.
    /// </summary>
    internal static unsafe void ModelViewerRender(CModelViewer* modelViewer)
    {
    }

    internal static unsafe void ModelViewerResize(CModelViewer* modelViewer, int Width, int Height)
    {
        *(int*)((nint)modelViewer + 8) = Width;
        *(int*)((nint)modelViewer + 12) = Height;
    }

    /// <summary>
    /// Writes the back buffer to an image file of the viewport's size, in the format its extension
    /// names. Nothing is drawn here, so the image holds the background colour.
    /// </summary>
    internal static unsafe void Ultimate3DSaveScreenshot(CUltimate3D* ultimate3D, sbyte* FileName)
    {
        string path = CharArrayToString(FileName);
        string extension = Path.GetExtension(path).ToLower();
        using (var image = new Bitmap(*(int*)((nint)ultimate3D + 8), *(int*)((nint)ultimate3D + 12)))
        {
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.Black);
            }
            image.Save(path, extension == ".png" ? ImageFormat.Png : extension == ".jpg" ? ImageFormat.Jpeg : ImageFormat.Bmp);
        }
    }

    /// <summary>
    /// The material under the cursor: the viewport is split into equal vertical bands, one per
    /// material of the object. -1 when the cursor is outside or there is no object.
    /// </summary>
    internal static unsafe int Ultimate3DPickMaterial(CUltimate3D* ultimate3D, CObject* obj)
    {
        int width = *(int*)((nint)ultimate3D + 8), height = *(int*)((nint)ultimate3D + 12);
        Point cursor = Control.FromHandle((IntPtr)(*(int*)((nint)ultimate3D + 65268))).PointToClient(Cursor.Position);
        if (obj == null || cursor.X < 0 || cursor.Y < 0 || cursor.X >= width || cursor.Y >= height)
        {
            return -1;
        }
        return cursor.X * ObjectGetMaterialCount(obj) / width;
    }

    /// <summary>
    /// Shows a frame, kept within the frame count. The blend arguments are not used here.
    /// </summary>
    internal static unsafe void ObjectSetFrame(int Object, int Frame, float Blend, float BlendSpeed)
    {
        CObject* obj = (CObject*)Object;
        *(ushort*)((nint)obj + ObjectCurrentFrame) = (ushort)Math.Max(0, Math.Min(Frame, ObjectGetFrameCount(obj) - 1));
    }

    /// <summary>
    /// Appends the frames of another model file with the same vertex count.
    /// </summary>
    internal static unsafe void ObjectAddFrameFromModel(int Object, sbyte* FileName, sbyte* Password)
    {
        CObject* obj = (CObject*)Object;
        if (obj == null)
        {
            return;
        }
        CObject* other = (CObject*)new_array((uint)sizeof(CObject));
        ObjectLoad(other, (CGlobal*)*(int*)((nint)obj + ObjectGlobal), FileName, Password);
        if (ObjectIsLoaded(other) && ObjectGetVertexCount(other) == ObjectGetVertexCount(obj))
        {
            *(ushort*)((nint)obj + 160) += ObjectGetFrameCount(other);
        }
        SafeDeleteObject(&other);
    }

    /// <summary>
    /// Records a geometry request on the object; no geometry is held here.
    /// </summary>
    private static unsafe void ObjectRecordRequest(int Object, ushort Request)
    {
        if (Object != 0)
        {
            *(ushort*)((nint)Object + ObjectRequests) |= Request;
        }
    }

    internal static void ObjectEnableVertexTweening(int Object) => ObjectRecordRequest(Object, RequestVertexTweening);

    internal static void ObjectAddInverseTangentSpaceMatrices(int Object) => ObjectRecordRequest(Object, RequestTangentSpace);

    internal static void ObjectRecalculateNormals(int Object) => ObjectRecordRequest(Object, RequestNormals);

    internal static void ObjectSmoothNormals(int Object) => ObjectRecordRequest(Object, RequestSmoothNormals);

    internal static void ObjectCreateShadowOptimizedGeometry(int Object) => ObjectRecordRequest(Object, RequestShadowGeometry);

    internal static void ObjectApplyCelShading(int Object) => ObjectRecordRequest(Object, RequestCelShading);

    /// <summary>
    /// Adds a level of detail used from CameraDistance on, while the list has room.
    /// </summary>
    internal static unsafe void ObjectAddLevelOfDetail(int Object, float CameraDistance, int LoD)
    {
        ushort* count = (ushort*)((nint)Object + ObjectLoDCount);
        if (Object != 0 && *count < ObjectMaxLoD)
        {
            *(float*)((nint)Object + ObjectLoDList + *count * 8) = CameraDistance;
            *(int*)((nint)Object + ObjectLoDList + *count * 8 + 4) = LoD;
            ++*count;
        }
    }
}
