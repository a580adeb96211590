using System;
using System.IO;
using Xunit;
using ZTerm;

namespace SelvaTor.Tests
{
    /// <summary>
    /// The older term program (ZTerm). Its window runs only on Windows, so these run what its
    /// termination work calls that needs no WPF: the home folder move (the settings export is covered by the core tests).
    /// </summary>
    public class ZTermTests
    {
        [Fact]
        public void HomeFolderIsKeptWhenItsFilesCouldNotBeCopied()
        {
            string root = Path.Combine(Path.GetTempPath(), "zterm-move-" + Guid.NewGuid().ToString("N"));
            string home = Path.Combine(root, "home");
            string dest = Path.Combine(root, "moved");
            Directory.CreateDirectory(home);
            File.WriteAllText(Path.Combine(home, "notes.txt"), "keep");
            // A folder where the file should go makes its copy fail.
            Directory.CreateDirectory(Path.Combine(dest, "notes.txt"));

            Utils.DirectoryMove("zt-files-1", home, dest);

            Assert.True(File.Exists(Path.Combine(home, "notes.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void HomeFolderIsKeptWhenAFileInASubfolderCouldNotBeCopied()
        {
            string root = Path.Combine(Path.GetTempPath(), "zterm-move-" + Guid.NewGuid().ToString("N"));
            string home = Path.Combine(root, "home");
            string dest = Path.Combine(root, "moved");
            Directory.CreateDirectory(Path.Combine(home, "docs"));
            File.WriteAllText(Path.Combine(home, "docs", "notes.txt"), "keep");
            // The top level holds the same folder on both sides; only the file below fails.
            Directory.CreateDirectory(Path.Combine(dest, "docs", "notes.txt"));

            Utils.DirectoryMove("zt-files-2", home, dest);

            Assert.True(File.Exists(Path.Combine(home, "docs", "notes.txt")));
            Directory.Delete(root, true);
        }
    }
}
