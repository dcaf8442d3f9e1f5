// Stand-in for the C runtime the native side was linked with: operator new[] (new_array),
// operator delete[] (delete_array), delete and fclose. The native side keeps pointers in 4-byte
// ints, so every block comes from one region mapped once below 2 GiB; freed blocks are kept by size
// and handed out again.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private const int NativeRegionSize = 256 << 20;
    private static nint nativeRegionNext, nativeRegionEnd;
    private static readonly Dictionary<nint, int> nativeBlockSizes = new Dictionary<nint, int>();
    private static readonly Dictionary<int, Stack<nint>> nativeFreeBlocks = new Dictionary<int, Stack<nint>>();

    [DllImport("libc", EntryPoint = "mmap")]
    private static extern nint mmap(nint addr, nint length, int prot, int flags, int fd, nint offset);

    /// <summary>
    /// Hands out a zeroed block of at least size bytes, rounded up to 16.
    /// </summary>
    internal static unsafe void* new_array(uint size)
    {
        lock (nativeBlockSizes)
        {
            if (nativeRegionEnd == 0)
            {
                // PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, at a low hint.
                nativeRegionNext = mmap(0x10000000, NativeRegionSize, 3, 0x4022, -1, 0);
                nativeRegionEnd = nativeRegionNext + NativeRegionSize;
                if (nativeRegionNext == -1 || nativeRegionEnd > 0x7FFFFFFF)
                {
                    throw new OutOfMemoryException("No native memory region below 2 GiB.");
                }
            }
            int rounded = (int)Math.Max(16u, (size + 15u) & ~15u);
            nint block;
            if (nativeFreeBlocks.TryGetValue(rounded, out var free) && free.Count > 0)
            {
                block = free.Pop();
            }
            else
            {
                if (nativeRegionNext + rounded > nativeRegionEnd)
                {
                    throw new OutOfMemoryException("The native memory region is full.");
                }
                block = nativeRegionNext;
                nativeRegionNext += rounded;
            }
            nativeBlockSizes[block] = rounded;
            for (int i = 0; i < rounded; i++)
            {
                ((byte*)block)[i] = 0;
            }
            return (void*)block;
        }
    }

    internal static unsafe void delete_array(void* block)
    {
        lock (nativeBlockSizes)
        {
            if (block != null && nativeBlockSizes.TryGetValue((nint)block, out int size))
            {
                nativeBlockSizes.Remove((nint)block);
                if (!nativeFreeBlocks.TryGetValue(size, out var free))
                {
                    nativeFreeBlocks[size] = free = new Stack<nint>();
                }
                free.Push((nint)block);
            }
        }
    }

    internal static unsafe void delete(void* block)
    {
        delete_array(block);
    }

    /// <summary>
    /// Nothing opens a FILE here.
    /// </summary>
    internal static unsafe int fclose(_iobuf* file)
    {
        return 0;
    }
}
