// Data paths written with Windows backslashes, as the game's files write them, must reach their
// files on this system too.
using System.IO;
using Dad;
using Xunit;

namespace DadQuest.Tests.Engine
{
    public class FilesTests
    {
        [Fact]
        public void BackslashPathFindsItsFile()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "json", "player"));
            File.WriteAllText(Path.Combine(root, "json", "player", "PlayerMovement.json"), "{\"RunSpeed\":3}");
            try
            {
                Assert.Equal("{\"RunSpeed\":3}", File.ReadAllText(Files.SystemPath(root + "\\json\\player\\PlayerMovement.json")));
                Assert.Single(Files.GetFileHierarchy(root + "\\json\\", "*.*"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
