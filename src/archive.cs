/*
 * Splits a file into content-defined chunks with a gear rolling hash, so equal runs of bytes tend
 * to give equal chunks wherever they sit. Cut streams the file, passes each chunk to an optional
 * sink and returns the chunks with their offsets. Command writes each distinct chunk as a file
 * named by its id and lists ids and sizes in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Launcher
{
    /// <summary>
    /// A content slice, named by the SHA-256 of its uncompressed bytes.
    /// </summary>
    internal sealed class Chunk
    {
        public string Sha;
        public int Size;
        public long Offset;   // position in the reassembled file
        public string Pack;
        public long PackOffset;
        public int Z;         // compressed size; 0 = stored raw
        /// <summary>
        /// Bytes held in the pack: Z when compressed, otherwise Size. For example, Size 65536 with
        /// Z 0 gives 65536.
        /// </summary>
        public int Stored => Z > 0 ? Z : Size;
    }

    internal static class Chunker
    {
        // 64 KiB average, 16 floor, 256 ceiling.
        public const long Big = 4 << 20;
        const int Avg = 1 << 16, Min = 1 << 14, Max = 1 << 18;
        /// <summary>
        /// A boundary needs these sixteen bits to be zero, which happens on average once in 65536
        /// positions.
        /// </summary>
        const ulong Mask = 0xFFFF0000UL; // fall on average 64 KiB
        static readonly ulong[] Gear = MakeGear();

        static ulong[] MakeGear()
        {
            // SplitMix64 - deterministic, identical forever, no table to ship.
            var t = new ulong[256];
            ulong s = 0x5B1BAC4E5EEDUL;
            for (int i = 0; i < 256; i++)
            {
                s += 0x9E3779B97F4A7C15UL;
                ulong z = s;
                z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
                z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
                t[i] = z ^ (z >> 31);
            }
            return t;
        }

        public static string Id(byte[] data, int offset, int count)
        {
            using (var h = SHA256.Create())
            {
                byte[] d = h.ComputeHash(data, offset, count);
                var sb = new StringBuilder(32);
                // Only the first 16 of the 32 digest bytes are kept, giving a 32-character
                // lowercase hex id.
                for (int i = 0; i < 16; i++) sb.Append(d[i].ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Content-defined chunks of a file, with offsets. Sink called per chunk.</summary>
        public static List<Chunk> Cut(string path, Action<Chunk, byte[], int> sink)
        {
            var all = new List<Chunk>();
            byte[] buf = new byte[Max];
            byte[] io = new byte[1 << 20];
            int fill = 0;
            long offset = 0;
            ulong h = 0;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read,
                FileShare.Read, 1 << 20))
            {
                int n;
                while ((n = fs.Read(io, 0, io.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        byte b = io[i];
                        buf[fill++] = b;
                        // Older bytes shift left, so the bits that Mask tests depend only on the
                        // last 32 bytes. Boundaries therefore realign after an insertion or a
                        // deletion.
                        h = (h << 1) + Gear[b];
                        // There is no cut before Min and a forced cut at Max, so every chunk but
                        // the last holds 16384 to 262144 bytes and buf never overflows.
                        if ((fill >= Min && (h & Mask) == 0) || fill == Max)
                        {
                            Emit(all, buf, fill, ref offset, sink);
                            fill = 0;
                            h = 0;
                        }
                    }
                }
            }
            // The tail becomes a shorter final chunk. An empty file yields an empty list and no
            // sink calls.
            if (fill > 0) Emit(all, buf, fill, ref offset, sink);
            return all;
        }

        static void Emit(List<Chunk> list, byte[] buf, int len, ref long offset,
            Action<Chunk, byte[], int> sink)
        {
            Chunk c = new Chunk { Sha = Id(buf, 0, len), Size = len, Offset = offset };
            offset += len;
            list.Add(c);
            // The sink receives the shared buffer, which Cut overwrites after the sink returns, so
            // the sink must use the bytes during the call.
            if (sink != null) sink(c, buf, len);
        }

        /// <summary>selrilix chunk FILE DIR - one file into one directory of loose chunks.</summary>
        public static void Command(string file, string dir)
        {
            Directory.CreateDirectory(dir);
            var sb = new StringBuilder();
            foreach (Chunk c in Cut(file, delegate(Chunk ch, byte[] bytes, int n)
                {
                    string p = Path.Combine(dir, ch.Sha);
                    // Existing files are skipped, so repeated content is stored once while
                    // list.txt names it at each position.
                    if (!File.Exists(p))
                        using (var o = new FileStream(p, FileMode.Create, FileAccess.Write))
                            o.Write(bytes, 0, n);
                }))
                sb.Append(c.Sha).Append(' ').Append(c.Size).Append('\n');
            File.WriteAllText(Path.Combine(dir, "list.txt"), sb.ToString());
        }
    }
}
