// Stand-in for the engine's model file code: it reads Quake II .md2 models (counts, radius, skins)
// and writes and reads its own .u3d format; the other formats are not read here. No geometry is
// held, so a model is the counts, the materials and the requests the viewer reads and sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

internal partial class Module1
{
    /// <summary>
    /// ObjectLoad chooses ReadMd2 or ReadU3D by the file's extension and sets the loaded flag at
    /// +376 from what the reader returns; if a reader runs past the end of the data, the flag stays
    /// clear. ModelViewerSaveModel writes the .u3d layout that ReadU3D reads back field by field in
    /// the same order. In that layout, the checksum covers the body before the password is applied.
    /// A wrong password therefore fails the checksum check before any field is read.
    /// </summary>
    private const string U3DMagic = "U3DV";

    /// <summary>
    /// Reads a model file into a zeroed object. It stays not loaded when the format is not read
    /// here, the file is missing or damaged, or the password is wrong.
    /// </summary>
    internal static unsafe void ObjectLoad(CObject* obj, CGlobal* global, sbyte* FileName, sbyte* Password)
    {
        string path = CharArrayToString(FileName);
        string extension = Path.GetExtension(path).ToLower();
        *(int*)((nint)obj + ObjectGlobal) = (int)global;
        if (!File.Exists(path) || extension != ".md2" && extension != ".u3d")
        {
            return;
        }
        byte[] data = File.ReadAllBytes(path);
        try
        {
            bool loaded = extension == ".md2" ? ReadMd2(obj, global, path, data) : ReadU3D(obj, global, path, data, CharArrayToString(Password));
            *(byte*)((nint)obj + 376) = (byte)(loaded ? 1 : 0);
        }
        catch (EndOfStreamException)
        {
        }
    }

    private static unsafe void ObjectSetMaterials(CObject* obj, int Count)
    {
        *(short*)((nint)obj + 116) = (short)Count;
        *(int*)((nint)obj + 120) = (int)new_array((uint)(Count * 4));
    }

    private static unsafe bool ReadMd2(CObject* obj, CGlobal* global, string path, byte[] data)
    {
        var reader = new BinaryReader(new MemoryStream(data));
        int[] header = new int[17];
        for (int i = 0; i < 17; i++)
        {
            header[i] = reader.ReadInt32();
        }
        int frameSize = header[4], skins = header[5], vertices = header[6], frames = header[10];
        if (header[0] != 0x32504449 || header[1] != 8 || vertices < 1 || frames < 1 || skins < 0 || Math.Min(header[11], header[14]) < 0 || frameSize < 40 + vertices * 4
            || header[11] + 64L * skins > data.Length || header[14] + (long)frameSize * frames > data.Length)
        {
            return false;
        }
        var names = new List<string>();
        float radius = 0f;
        for (int frame = 0; frame < frames; frame++)
        {
            reader.BaseStream.Position = header[14] + frame * frameSize;
            float[] transform = Enumerable.Range(0, 6).Select(i => reader.ReadSingle()).ToArray();
            names.Add(Encoding.ASCII.GetString(reader.ReadBytes(16)).Split('\0')[0].TrimEnd("0123456789".ToCharArray()));
            for (int vertex = 0; frame == 0 && vertex < vertices; vertex++)
            {
                byte[] packed = reader.ReadBytes(4);
                double x = packed[0] * transform[0] + transform[3], y = packed[1] * transform[1] + transform[4], z = packed[2] * transform[2] + transform[5];
                radius = Math.Max(radius, (float)Math.Sqrt(x * x + y * y + z * z));
            }
        }
        *(short*)((nint)obj + 152) = 1;
        *(int*)((nint)obj + 156) = vertices;
        *(short*)((nint)obj + 160) = (short)frames;
        *(short*)((nint)obj + 162) = (short)names.Where((name, i) => i == 0 || name != names[i - 1]).Count();
        *(float*)((nint)obj + 128) = radius;
        ObjectSetMaterials(obj, Math.Max(1, skins));
        for (int skin = 0; skin < Math.Max(1, skins); skin++)
        {
            string name = "";
            if (skin < skins)
            {
                reader.BaseStream.Position = header[11] + skin * 64;
                name = Path.GetFileName(Encoding.ASCII.GetString(reader.ReadBytes(64)).Split('\0')[0].Replace('\\', '/'));
            }
            CMaterial* material = MaterialConstruct(global, name);
            *(int*)(*(int*)((nint)obj + 120) + skin * 4) = (int)material;
            if (name != "")
            {
                MaterialSetTexture(material, 0, LoadTexture(global, Path.Combine(Path.GetDirectoryName(path), name)), true);
            }
        }
        return true;
    }

    private static unsafe ushort LoadTexture(CGlobal* global, string path)
    {
        sbyte* file = StringToCharArray(path);
        ushort texture = TextureManagerLoadTexture((CTextureManager*)((nint)global + 220), file);
        delete_array(file);
        return texture;
    }

    /// <summary>
    /// XORs the bytes with the password, repeated; an empty password leaves them as they are.
    /// </summary>
    private static void ApplyPassword(byte[] data, string password)
    {
        for (int i = 0; password.Length > 0 && i < data.Length; i++)
        {
            data[i] ^= (byte)password[i % password.Length];
        }
    }

    private static int Checksum(byte[] data)
    {
        int sum = 17;
        foreach (byte value in data)
        {
            sum = sum * 31 + value;
        }
        return sum;
    }

    /// <summary>
    /// Saves the selected object as .u3d: a header of the format's mark and the checksum of the
    /// plain body, then the body XOR-ed with the password. With ExportResources each texture and
    /// effect file is copied beside the output and named without its folder.
    /// </summary>
    internal static unsafe void ModelViewerSaveModel(CModelViewer* modelViewer, sbyte* FileName, sbyte* Password, [MarshalAs(UnmanagedType.U1)]
    bool ExportResources)
    {
        CObject* obj = ModelViewerGetSelectedObject(modelViewer);
        string output = CharArrayToString(FileName);
        Func<string, string> resource = file =>
        {
            if (!ExportResources || file == "")
            {
                return file;
            }
            string copy = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(output)), Path.GetFileName(file));
            if (Path.GetFullPath(file) != copy)
            {
                File.Copy(file, copy, true);
            }
            return Path.GetFileName(file);
        };
        var body = new MemoryStream();
        var writer = new BinaryWriter(body);
        writer.Write(ObjectGetMeshCount(obj));
        writer.Write(ObjectGetVertexCount(obj));
        writer.Write(ObjectGetFrameCount(obj));
        writer.Write(ObjectGetAnimationCount(obj));
        writer.Write(ObjectGetRadius(obj));
        writer.Write(*(ushort*)((nint)obj + ObjectRequests));
        writer.Write(*(ushort*)((nint)obj + ObjectLoDCount));
        for (int i = 0; i < *(ushort*)((nint)obj + ObjectLoDCount); i++)
        {
            writer.Write(*(float*)((nint)obj + ObjectLoDList + i * 8));
            writer.Write(*(int*)((nint)obj + ObjectLoDList + i * 8 + 4));
        }
        writer.Write(ObjectGetMaterialCount(obj));
        for (ushort i = 0; i < ObjectGetMaterialCount(obj); i++)
        {
            CMaterial* material = ObjectGetMaterial(obj, i);
            writer.Write(CharArrayToString((sbyte*)*(int*)((nint)material + 180)));
            // The _D3DMATERIAL8 at +12: diffuse, ambient, specular, emissive and power.
            for (int value = 0; value < 17; value++)
            {
                writer.Write(*(float*)((nint)material + 12 + value * 4));
            }
            writer.Write(*(ushort*)((nint)material + 80));
            for (ushort stage = 0; stage < 8; stage++)
            {
                writer.Write(resource(CharArrayToString(MaterialGetTextureFile(material, stage))));
                writer.Write((int)MaterialGetTextureOperation(material, stage));
                writer.Write(MaterialGetTexCoordSet(material, stage));
            }
            writer.Write(resource(CharArrayToString((sbyte*)*(int*)((nint)material + 184))));
        }
        byte[] data = body.ToArray();
        int checksum = Checksum(data);
        ApplyPassword(data, CharArrayToString(Password));
        using (var file = new BinaryWriter(File.Create(output)))
        {
            file.Write(Encoding.ASCII.GetBytes(U3DMagic));
            file.Write(checksum);
            file.Write(data);
        }
    }

    private static unsafe bool ReadU3D(CObject* obj, CGlobal* global, string path, byte[] data, string password)
    {
        byte[] body = data.Skip(8).ToArray();
        ApplyPassword(body, password);
        if (data.Length < 8 || Encoding.ASCII.GetString(data, 0, 4) != U3DMagic || BitConverter.ToInt32(data, 4) != Checksum(body))
        {
            return false;
        }
        var reader = new BinaryReader(new MemoryStream(body));
        string folder = Path.GetDirectoryName(path);
        *(ushort*)((nint)obj + 152) = reader.ReadUInt16();
        *(uint*)((nint)obj + 156) = reader.ReadUInt32();
        *(ushort*)((nint)obj + 160) = reader.ReadUInt16();
        *(ushort*)((nint)obj + 162) = reader.ReadUInt16();
        *(float*)((nint)obj + 128) = reader.ReadSingle();
        *(ushort*)((nint)obj + ObjectRequests) = reader.ReadUInt16();
        *(ushort*)((nint)obj + ObjectLoDCount) = reader.ReadUInt16();
        for (int i = 0; i < *(ushort*)((nint)obj + ObjectLoDCount); i++)
        {
            *(float*)((nint)obj + ObjectLoDList + i * 8) = reader.ReadSingle();
            *(int*)((nint)obj + ObjectLoDList + i * 8 + 4) = reader.ReadInt32();
        }
        ObjectSetMaterials(obj, reader.ReadUInt16());
        for (ushort i = 0; i < ObjectGetMaterialCount(obj); i++)
        {
            CMaterial* material = MaterialConstruct(global, reader.ReadString());
            *(int*)(*(int*)((nint)obj + 120) + i * 4) = (int)material;
            for (int value = 0; value < 17; value++)
            {
                *(float*)((nint)material + 12 + value * 4) = reader.ReadSingle();
            }
            ushort stages = reader.ReadUInt16();
            for (uint stage = 0; stage < 8; stage++)
            {
                string texture = reader.ReadString();
                if (texture != "")
                {
                    MaterialSetTexture(material, stage, LoadTexture(global, Path.Combine(folder, texture)), true);
                }
                MaterialSetTextureOperation(material, stage, (_D3DTEXTUREOP)reader.ReadInt32());
                MaterialSetTexCoordSet(material, stage, reader.ReadUInt32());
            }
            *(ushort*)((nint)material + 80) = stages;
            string effect = reader.ReadString();
            if (effect != "")
            {
                sbyte* file = StringToCharArray(Path.Combine(folder, effect));
                MaterialLoadEffect(material, file);
                delete_array(file);
            }
        }
        return true;
    }
}
