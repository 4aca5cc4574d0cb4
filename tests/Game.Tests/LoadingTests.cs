using System.Linq;
using Xunit;

[Collection("game")]
public class LoadingTests
{
    [Fact]
    public void LoadingSceneLoadsDataAndGivesTheNewPlayerTheFreeFlyerAndTasks()
    {
        Assert.True(DataStorage.IsLoaded);
        Assert.True(DataLoader.Instance.IsLoaded);
        Assert.Equal(new[] { "bee0" }, DataStorage.Player.Bugs.Select(b => b.Id));
        Assert.Equal(3, DataStorage.Player.Tasks.Count(t => t.Type != TaskType.None));
        Assert.Equal(3, DataStorage.Player.ArcadeTasks.Count(t => t.Task.Type != ArcadeTaskType.None));
    }
}
