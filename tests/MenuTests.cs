using System.IO;
using System.Linq;
using Xunit;

public class MenuTests
{
    [Fact]
    public void M1_ListsOneItemPerSavedTree()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(dir + "/Saves");
        File.WriteAllText(dir + "/Saves/garden.txt", "");
        File.WriteAllText(dir + "/Saves/house.txt", "");
        Play.Open(0, dir);
        Assert.Equal(2, Play.All("TreeItem(Clone)").Length);
        Assert.Equal(new[] { "\"garden\"", "\"house\"" }, Play.All("Label").Select(l => l.Rest).OrderBy(n => n));
    }
}
