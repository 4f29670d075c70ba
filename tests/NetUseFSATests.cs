/*
 * Tests the net-use file-server class against a share that is a local temporary folder. Each test
 * instance makes its own random root, exposes it through NETUSE_SHARES and, on dispose,
 * disconnects and deletes it. The tests cover connecting, file upload, download, copy and delete,
 * folder operations, and connects that fail.
 */
using System;
using System.IO;
using Xunit;

namespace Obritix.Utility.Tests
{
    /// <summary>
    /// Runs against stubs/cmd.exe, which must be on PATH with MONO_IOMAP=all set; the share of host
    /// localhost is a folder under this test's own NETUSE_SHARES.
    /// </summary>
    public class NetUseFSATests : IDisposable
    {
        /// <summary>
        /// Each test gets a new instance, so each test gets a fresh random root and cannot see
        /// another test's files.
        /// </summary>
        private readonly string shares = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string share;
        private readonly IFileServerAccess fsa = new NetUseFSA();

        public NetUseFSATests()
        {
            share = Path.Combine(shares, "localhost");
            Directory.CreateDirectory(share);
            // The environment variable applies to the whole process, so each constructor points it
            // at this instance's root.
            Environment.SetEnvironmentVariable("NETUSE_SHARES", shares);
        }

        public void Dispose()
        {
            // Dispose disconnects even when a test has already done so, then deletes the whole
            // root recursively.
            fsa.DisConnect();
            Directory.Delete(shares, true);
        }

        [Fact]
        public void Connect_FilesOnTheShare_DisConnect()
        {
            Assert.True(fsa.Connect("localhost", "user", "pass"));
            Assert.Equal(@"\\localhost", fsa.FileServerPath);

            string local = Path.GetTempFileName();
            File.WriteAllText(local, "from a file");
            // A relative remote path resolves under the connected share, so a.txt lands at
            // share/a.txt, as the next assert reads.
            fsa.UpLoadFile("a.txt", local);
            fsa.UpLoadFile("b.bin", new byte[] { 1, 2, 3 });
            Assert.Equal("from a file", File.ReadAllText(Path.Combine(share, "a.txt")));
            Assert.Equal(new byte[] { 1, 2, 3 }, fsa.DownLoadFile("b.bin"));

            fsa.CopyFile("a.txt", "c.txt");
            File.Delete(local);
            fsa.DownLoadFile("c.txt", local);
            Assert.Equal("from a file", File.ReadAllText(local));
            File.Delete(local);

            Assert.True(fsa.CheckFileExists("c.txt"));
            fsa.DeleteFile("c.txt");
            Assert.False(fsa.CheckFileExists("c.txt"));

            Assert.True(fsa.DisConnect());
            // After disconnecting, a file that is still on the share is reported as missing.
            Assert.False(fsa.CheckFileExists("a.txt"));
        }

        [Fact]
        public void FoldersOnTheShare()
        {
            Assert.True(fsa.Connect("localhost", "user", "pass"));
            fsa.CreateDirectory(@"Portraits\old");
            fsa.UpLoadFile(@"Portraits\a.jpg", new byte[] { 7 });
            Assert.True(fsa.CheckDirectoryExists(@"Portraits\old"));
            // The names are joined with the platform's separator: '/' under Mono.
            Assert.Equal(new[] { Path.Combine(@"\\localhost\Portraits", "a.jpg") }, fsa.GetFiles("Portraits"));
            Assert.Equal(new[] { Path.Combine(@"\\localhost\Portraits", "old") }, fsa.GetDirectories("Portraits"));

            // Deleting a folder that still holds a file and a subfolder must remove the whole
            // tree.
            fsa.DeleteDirectory("Portraits");
            Assert.False(fsa.CheckDirectoryExists("Portraits"));
            Assert.False(Directory.Exists(Path.Combine(share, "Portraits")));
        }

        [Fact]
        public void Connect_FailsForAHostWithNoShare_AndForACmdSpecialCharacter()
        {
            // nohost has no folder under the root, and & is special to cmd, so both connects must
            // return false. With no connection, the empty folder name is reported as missing.
            Assert.False(fsa.Connect("nohost", "user", "pass"));
            Assert.False(fsa.Connect("localhost", "user", "p&ss"));
            Assert.False(fsa.CheckDirectoryExists(""));
        }
    }
}
