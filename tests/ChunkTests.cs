/*
 * Tests the chunk cutter both through the program's entry point and through direct cuts. The
 * written list must rebuild the file, and unchanged chunks are not rewritten. Every chunk except
 * the last stays between 16 and 256 KiB, and a small insert keeps most chunk names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Launcher;
using Xunit;

public class ChunkTests
{
    static string Temp()
    {
        string d = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("n"));
        Directory.CreateDirectory(d);
        return d;
    }

    static byte[] Random(int n, int seed)
    {
        var b = new byte[n];
        new Random(seed).NextBytes(b);
        return b;
    }

    /// <summary>
    /// Runs the chunk command through the entry point of the assembly that holds Chunker, passing
    /// the three arguments it checks for.
    /// </summary>
    static void Main(string file, string dir)
    {
        typeof(Chunker).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "chunk", file, dir } });
    }

    [Fact]
    public void ChunkCommandWritesChunksAndListThatRebuildTheFile()
    {
        string tmp = Temp(), file = Path.Combine(tmp, "game.pak"), dir = Path.Combine(tmp, "out");
        // 400 << 10 is 409600 bytes of seeded random data, more than the 262144-byte ceiling, so
        // at least two chunks are expected.
        byte[] data = Random(400 << 10, 1);
        File.WriteAllBytes(file, data);
        Main(file, dir);

        // Each list line is a chunk name and its size in bytes, split on a space; each name is
        // also a file in dir.
        string[][] list = File.ReadAllLines(Path.Combine(dir, "list.txt")).Select(l => l.Split(' ')).ToArray();
        Assert.True(list.Length > 1);
        Assert.Equal(data.Length, list.Sum(l => long.Parse(l[1])));
        var rebuilt = new List<byte>();
        foreach (string[] l in list)
        {
            byte[] chunk = File.ReadAllBytes(Path.Combine(dir, l[0]));
            // A chunk's file name must equal Chunker.Id of its whole content, so names follow from
            // the bytes alone.
            Assert.Equal(l[0], Chunker.Id(chunk, 0, chunk.Length));
            rebuilt.AddRange(chunk);
        }
        Assert.Equal(data, rebuilt.ToArray());

        // Backdating every chunk and running again shows that the second run leaves existing chunk
        // files untouched, since their write times keep the old value.
        var old = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        foreach (string[] l in list) File.SetLastWriteTimeUtc(Path.Combine(dir, l[0]), old);
        Main(file, dir);
        foreach (string[] l in list) Assert.Equal(old, File.GetLastWriteTimeUtc(Path.Combine(dir, l[0])));

        string empty = Path.Combine(tmp, "empty");
        File.WriteAllBytes(empty, new byte[0]);
        // An empty input still creates the output directory and writes an empty list.
        Main(empty, Path.Combine(tmp, "none"));
        Assert.Equal("", File.ReadAllText(Path.Combine(tmp, "none", "list.txt")));
    }

    [Fact]
    public void EveryChunkButTheLastIsBetween16And256KiB()
    {
        // Zeros never hit the mask, so the second half is cut only by the 256 KiB ceiling.
        string file = Path.Combine(Temp(), "f");
        // 2 << 20 is 2 MiB of random bytes, followed by 1 << 20, which is 1 MiB of zeros.
        File.WriteAllBytes(file, Random(2 << 20, 2).Concat(new byte[1 << 20]).ToArray());
        List<Chunk> all = Chunker.Cut(file, null);
        Assert.All(all.Take(all.Count - 1), c => Assert.InRange(c.Size, 16 << 10, 256 << 10));
        // The zero run is longer than 256 KiB, so at least one chunk must end at the ceiling.
        Assert.Contains(all, c => c.Size == 256 << 10);
        // Chunks are contiguous: the last one starts where the sizes of all earlier ones add up
        // to.
        Assert.Equal(all.Take(all.Count - 1).Sum(c => (long)c.Size), all.Last().Offset);
    }

    [Fact]
    public void InsertingNearTheStartKeepsMostChunkNames()
    {
        string tmp = Temp(), a = Path.Combine(tmp, "a"), b = Path.Combine(tmp, "b");
        byte[] data = Random(3 << 20, 3);
        File.WriteAllBytes(a, data);
        // b is a with 100 other random bytes inserted after its first 1000, so only the chunks
        // near the insert should get new names.
        File.WriteAllBytes(b, data.Take(1000).Concat(Random(100, 4)).Concat(data.Skip(1000)).ToArray());
        var before = new HashSet<string>(Chunker.Cut(a, null).Select(c => c.Sha));
        List<Chunk> after = Chunker.Cut(b, null);
        // At most two chunks of b may have names that are not among a's chunks.
        Assert.True(after.Count(c => before.Contains(c.Sha)) >= after.Count - 2);
    }
}
