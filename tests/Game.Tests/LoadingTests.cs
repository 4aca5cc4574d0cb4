using Xunit;

[Collection("game")]
public class LoadingTests
{
    private readonly GameFixture _fixture;

    public LoadingTests(GameFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void LoadingSceneLoadsDataGivesThePlayerTheFreeFlyerAndTasksAndCountsTheSavedMissionStars()
    {
        Assert.True(DataStorage.IsLoaded);
        Assert.True(DataLoader.Instance.IsLoaded);
        Assert.Equal(new[] { "bee0" }, _fixture.NewFlyers);
        Assert.Equal(3, _fixture.NewTasks);
        Assert.Equal(3, _fixture.NewArcadeTasks);
        // Mission "1" reached all three of its stars (5, 10, 15), mission "2" the first.
        Assert.Equal(4, _fixture.LoadedMissionStars);
        // Every set's level is found by its entry name.
        Assert.Same(LevelStorage.Sets[0].Levels[1], LevelStorage.GetBlock("s0_2"));
    }
}
