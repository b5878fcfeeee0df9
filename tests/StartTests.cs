/*
 * One xUnit test drives a Play session by script: it checks the menu's labels, starts a story
 * game, then checks its output, labels and a stored pref for progress.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void BootsToTheMenuThenPlaysAMinuteOfAStoryGame()
    {
        using var play = new Play();
        string menu = play.Run("seconds 3", "show");
        Assert.Contains("UI Root/highscoreLabel: 0", menu);
        Assert.Contains("UI Root/ArtifactsNum: 0/20", menu);

        play.Run(Play.NewStoryKnight);
        string game = play.Run("seconds 2", "call Character ClickGoStop", "seconds 7",
            "call GameManager DeactiveTutorialDeco", "seconds 5", "call GameManager DeactiveTutorialTipPotion",
            "seconds 50", "show");
        Assert.DoesNotContain("Exception", game);
        Assert.NotEqual("0 G", play.Label("MainUI/GoldLabel"));
        // The pattern accepts only digits over a fixed 100, such as 87/100.
        Assert.Matches(@"^\d+/100$", play.Label("MainUI/HP"));
        Assert.True(int.Parse(play.Label("MainUI/Score")) > 0);
        Assert.True(int.Parse(play.Pref("killTotal")) > 0);
    }
}
