using Xunit;

public class StartTests
{
    [Fact]
    public void J1_StartOpensTheMenuWithNameBestScoreAndPreview()
    {
        string woke = Harness.Start(prefs: "PlayerName=Ada;HighScore=42.5;SelectedColor=3");
        Assert.Contains("AppTracking: initialized", woke);
        Assert.Equal(1, SessionCounter.SessionCount);
        string s = Harness.Do("screen");
        Assert.Contains("Screen: Menu", s);
        Assert.Contains("m_PlayerName: Ada", s);
        Assert.Contains("m_BestScorePercentage: 42.5%", s);
    }
}
