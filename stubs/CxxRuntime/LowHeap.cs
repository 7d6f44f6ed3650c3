// Stands in for the heap of the 32-bit process the library was built for: every block lies below 2 GiB,
// so its address survives the int slots that Module1 keeps pointers in.
using System;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Hands out blocks from one 64 MiB region mapped below 2 GiB. Each request plus a 16-byte
    /// header is rounded up to a power of two from 32 bytes, and freed blocks of the same class are
    /// reused. Unlike malloc, every block comes back zeroed, and freed memory never returns to the
    /// system.
    /// </summary>
    internal static unsafe class LowHeap
    {
        private const long RegionSize = 64L << 20;
        private const int Header = 16;
        private const int PROT_READ_WRITE = 3;
        private const int MAP_PRIVATE_ANONYMOUS_NORESERVE = 0x02 | 0x20 | 0x4000;
        private const int MAP_FIXED_NOREPLACE = 0x100000;

        private static readonly object s_lock = new object();
        private static byte* s_top;
        private static byte* s_end;
        // Free blocks by size class: class k holds blocks of 32 << k bytes, header included.
        private static readonly IntPtr[] s_free = new IntPtr[24];

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc", SetLastError = true)]
        private static extern int munmap(IntPtr addr, UIntPtr length);

        private static void Reserve()
        {
            for (long hint = 0x10000000; hint + RegionSize <= 0x80000000L; hint += 0x08000000)
            {
                IntPtr p = mmap(new IntPtr(hint), new UIntPtr((ulong)RegionSize), PROT_READ_WRITE,
                    MAP_PRIVATE_ANONYMOUS_NORESERVE | MAP_FIXED_NOREPLACE, -1, IntPtr.Zero);
                if (p == new IntPtr(-1))
                    continue;
                if (p.ToInt64() + RegionSize <= 0x80000000L)
                {
                    s_top = (byte*)p;
                    s_end = s_top + RegionSize;
                    return;
                }
                munmap(p, new UIntPtr((ulong)RegionSize));
            }
            throw new OutOfMemoryException("No memory below 2 GiB could be reserved.");
        }

        /// <summary>A zeroed block of at least size bytes, or null when the region is full.</summary>
        public static void* Alloc(uint size)
        {
            int k = 0;
            while ((32L << k) < size + (long)Header)
                k++;
            if (k >= s_free.Length)
                return null;
            lock (s_lock)
            {
                if (s_top == null)
                    Reserve();
                byte* block = (byte*)s_free[k];
                if (block != null)
                    s_free[k] = *(IntPtr*)(block + Header);
                else if (s_end - s_top >= (32L << k))
                {
                    block = s_top;
                    s_top += 32L << k;
                }
                else
                    return null;
                *(int*)block = k;
                for (long* q = (long*)(block + Header); q < (long*)(block + (32L << k)); q++)
                    *q = 0;
                return block + Header;
            }
        }

        public static void Free(void* p)
        {
            if (p == null)
                return;
            byte* block = (byte*)p - Header;
            lock (s_lock)
            {
                int k = *(int*)block;
                *(IntPtr*)(block + Header) = s_free[k];
                s_free[k] = (IntPtr)block;
            }
        }
    }
}
