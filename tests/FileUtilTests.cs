/*
 * Checks CFileUtil's file, encryption, zip, hash and size helpers, plus IdentityUtil's ids,
 * against a temporary directory. xUnit builds a new instance for each test, so every test gets a
 * fresh directory, and Dispose removes it with all its contents. The assembly attribute makes
 * every test class run one after another; the scene tests share static state such as Host,
 * Time.timeScale and GUI.Drawn.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FileUtilTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "fileutil-" + Guid.NewGuid().ToString("N"));

    public FileUtilTests() { Directory.CreateDirectory(dir); }
    public void Dispose() { Directory.Delete(dir, true); }

    string PathOf(string name) { return Path.Combine(dir, name); }

    [Fact]
    public void TextFileIsSavedLoadedAndDeleted()
    {
        CFileUtil.SaveFile(PathOf("a.txt"), "你好 text");
        // LoadFile returns the text with a line ending appended.
        Assert.Equal("你好 text" + Environment.NewLine, CFileUtil.LoadFile(PathOf("a.txt")));
        CFileUtil.DeleteFile(PathOf("a.txt"));
        Assert.False(File.Exists(PathOf("a.txt")));
    }

    [Fact]
    public void BytesAreSavedByBothOverloadsAndLoaded()
    {
        byte[] data = { 1, 2, 3, 250 };
        Assert.True(CFileUtil.SaveFileByte(data, PathOf("b.bin")));
        Assert.Equal(data, CFileUtil.LoadFileBytes(PathOf("b.bin")));
        CFileUtil.SaveFileByte(data, PathOf("sub/c.bin"), PathOf("sub"));
        Assert.Equal(data, File.ReadAllBytes(PathOf("sub/c.bin")));
        // The shorter write truncates the file, so it ends holding exactly the one byte.
        CFileUtil.SaveFileByte(new byte[] { 9 }, "c.bin", PathOf("sub"));   // a name in the directory, over a longer file
        Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(PathOf("sub/c.bin")));
    }

    [Fact]
    public void MissingFileLoadsNoBytes()
    {
        Assert.Null(CFileUtil.LoadFileBytes(PathOf("none.bin")));
    }

    [Fact]
    public void NullBytesDeleteTheFile()
    {
        File.WriteAllText(PathOf("old.bin"), "x");
        // Saving null counts as success and removes the existing file.
        Assert.True(CFileUtil.SaveFileByte(null, PathOf("old.bin")));
        Assert.False(File.Exists(PathOf("old.bin")));
    }

    [Fact]
    public void EncryptedStringIsStoredAsBase64AndReadBack()
    {
        CFileUtil.SaveEncryptString(PathOf("e.txt"), "secret json");
        // The stored text must not show the plaintext and must parse as Base64, since
        // FromBase64String throws otherwise.
        string stored = File.ReadAllText(PathOf("e.txt")).Trim();
        Assert.DoesNotContain("secret", stored);
        Convert.FromBase64String(stored);
        Assert.Equal("secret json", CFileUtil.LoadEncryptString(PathOf("e.txt")).TrimEnd('\r', '\n'));
    }

    [Fact]
    public void CompressedBytesUncompressToTheSame()
    {
        // 6000 bytes of one repeated phrase compress to well under their size.
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("asset bytes ", 500)));
        byte[] zip = CFileUtil.CompressBytes(data);
        Assert.True(zip.Length < data.Length);
        Assert.Equal(data, CFileUtil.UnCompressBytes(zip));
    }

    [Fact]
    public void BytesThatHoldNoZipEntryAreRefused()
    {
        MemoryStream empty = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(empty)) zip.Finish();
        // A zip with no entries unpacks to a single zero byte, while bytes that are not a zip at
        // all throw ZipException.
        Assert.Equal(new byte[1], CFileUtil.UnCompressBytes(empty.ToArray()));
        Assert.Throws<ZipException>(() => CFileUtil.UnCompressBytes(Encoding.UTF8.GetBytes("no zip at all, just text")));
    }

    [Fact]
    public void FolderIsZippedAndUnzipped()
    {
        Directory.CreateDirectory(PathOf("src"));
        File.WriteAllText(PathOf("src/main.lua"), "return 1");
        File.WriteAllText(PathOf("src/main.lua.meta"), "meta");
        CFileUtil.ZipFileDirectory(PathOf("src"), PathOf("out.zip"));
        // The .meta file is left out of the archive; the target path is passed with a trailing
        // separator.
        CFileUtil.UnZip(PathOf("out.zip"), PathOf("dst") + Path.DirectorySeparatorChar);
        Assert.Equal(new[] { "main.lua" }, Directory.GetFiles(PathOf("dst")).Select(Path.GetFileName));
        Assert.Equal("return 1", File.ReadAllText(PathOf("dst/main.lua")));
    }

    [Fact]
    public void Md5IsLowercaseHex()
    {
        // The expected value is the MD5 of "abc" written in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CFileUtil.GetMd5(Encoding.ASCII.GetBytes("abc")));
    }

    [Fact]
    public void SizesAreWrittenInTheirUnit()
    {
        // Units step by 1024, values get two decimals and no space before the unit, and
        // test.LongValueToString gives the same text.
        Assert.Equal("512.00byte", CFileUtil.LongValueToString(512));
        Assert.Equal("2.00k", CFileUtil.LongValueToString(2048));
        Assert.Equal("3.00m", CFileUtil.LongValueToString(3 * 1024 * 1024));
        Assert.Equal("5.00g", CFileUtil.LongValueToString(5L * 1024 * 1024 * 1024));
        Assert.Equal("2.00k", test.LongValueToString(2048));
    }

    [Fact]
    public void IdsAreNewEachTime()
    {
        Assert.NotEqual(IdentityUtil.GetNewId64(), IdentityUtil.GetNewId64());
        int last = IdentityUtil.GetNewId32();
        // Each of 200 32-bit ids must be non-negative and differ from the one before it.
        for (int i = 0; i < 200; i++)
        {
            int id = IdentityUtil.GetNewId32();
            Assert.True(id >= 0);
            Assert.NotEqual(last, id);
            last = id;
        }
    }
}
