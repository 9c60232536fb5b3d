/*
 * Checks that a plain launch plays looping music, asks the store for products, and ends on the
 * menu screen.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithMusicAndAsksTheStoreToRestore()
    {
        Start();
        Run("wait 0.5", "state");
        Assert.Contains("[audio] play music (loop)", Output);
        Assert.Contains("requestProductData: fb_removeads", Output);
        Assert.Contains("[MoreGamesFeaturing] Generate(False)", Output);
        Assert.Contains("state: Menu", Output);
        Assert.Contains("screens=Menu", Output);
    }
}
