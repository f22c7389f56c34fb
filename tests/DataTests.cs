using System.Linq;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void NewPlayerNameJoinsTwoPartsOfTheNameTable()
    {
        string name = DataManager.RandomPlayerName();

        var rows = DataManager.PlayerNames.Objects;
        Assert.Equal(20, rows.Count);
        Assert.Equal("张", DataManager.PlayerNames.GetObject(3).Name);
        Assert.Contains(rows, a => rows.Any(b => name == a.Name + b.Name2));
    }
}
