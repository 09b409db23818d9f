/*
 * Runs the game twice in one folder copy. The first run, with no config.txt copied in, writes the
 * defaults, and the second run reads them back and still reaches the title menu.
 */
namespace Gardener.Tests;

public class StartTests
{
    [Fact]
    public void Title_shows_its_menu_and_the_config_is_made_then_read_back()
    {
        using var game = new GameRun();
        string first = game.Play("120");
        Assert.Contains("sound: data/bgm/GimmieGimmick.ogg", first);
        Assert.Contains("あそぶ！ | おわる", first);
        Assert.Equal("16,32,64,128,256,512,1024\n80,80\n1\n1\n0,0,1", game.FileText("config.txt").Trim().Replace("\r", ""));

        string second = game.Play("120");
        Assert.Contains("あそぶ！ | おわる", second);
    }
}
