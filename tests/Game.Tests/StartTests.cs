using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartShowsMainScreenWelcomeGuideAndSignIn()
    {
        Assert.True(UIManager.HasPanel<GuidePanel>());
        Assert.True(UIManager.HasPanel<SignInPanel>());
        Assert.Contains("学徒", Text("LevelName"));
        PastFirstStart();
        Assert.False(UIManager.HasPanel<GuidePanel>());
    }
}
