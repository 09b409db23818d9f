/*
 * Plays the opening stage from a new game, running each test in its own process and folder copy
 * through GameRun. Each key script is NewGame followed by stage moves joined with Keys. RunRight
 * repeats a running-and-jumping pattern to cross the stage. Assertions search the captured output
 * for sound and text lines, and the goal test also decrypts the written save.
 */
using System.Security.Cryptography;
using System.Text;

namespace Gardener.Tests;

/// <summary>
/// 新しいゲーム（スロット1）からはじまりのステージ（title/stage_38/1）をキーで遊ぶ。
/// ステージ：0 壁 | 1-2 穴 | 3 トゲ | 4 スタート | 7 ハコ | 11 ばね | 14 ブロック | 17 スライム | 20 ブロック | 28 ゴールのかぎ | 44 クラゲ（ボス）| 47 壁
/// </summary>
public class StageTests
{
    // スロット1をえらび、はじまりのメッセージを二つ送る
    internal static readonly string[] NewGame = { "64", "C", "", "C", "150", "C", "80", "C", "100" };

    static string[] Keys(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();

    // 右を押しつづけ、ときどきジャンプ（ブロックをこえる）
    internal static IEnumerable<string> RunRight(int times, string extra = "") =>
        Enumerable.Repeat(new[] { "8 RIGHT", "RIGHT " + extra, "RIGHT", "RIGHT " + extra, "RIGHT C", "8 RIGHT C" }, times).SelectMany(s => s);

    /// <summary>
    /// Splitting gives one more piece than there are matches. For example, two matches give 3
    /// pieces, so the count is 2.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;

    [Fact]
    public void Opening_stage_loads_with_the_hud_and_its_start_message()
    {
        using var game = new GameRun();
        string output = game.Play(NewGame);
        Assert.Contains("x0 | エルサパ | ここがはじまりのみち！ゴールのかぎまですすもう。", output);
        Assert.Contains("x0 | エルサパ | ハコはZでもてるよ。Aのハートの矢でコピーもできるよ。", output);
        // On the last frame line the HUD still ends with x0.
        Assert.EndsWith("x0", output.Split('\n').Last(l => l.StartsWith("frame ")).TrimEnd());

        using var narrated = new GameRun();                       // コメントの多いながい台本と、話し手のいないナレーション
        // Three hundred comment lines come before the narration. The narration line has no
        // speaker, so its output has no name between the separators.
        File.WriteAllLines(Path.Combine(narrated.Folder, "data", "stage", "title", "stage_38", "1_start.txt"),
            Enumerable.Repeat("// はじまりのみち", 300).Append("mes ここはしずかなもり。").Append("mes_dispose").Append("end"));
        Assert.Contains("x0 | ここはしずかなもり。", narrated.Play(NewGame));
    }

    [Fact]
    public void Player_jumps_from_the_floor_and_a_dash_reaches_the_spring()
    {
        using var game = new GameRun();
        // The empty line releases RIGHT before the 40-frame run.
        string output = game.Play(Keys(NewGame, new[] { "C", "40", "RIGHT", "", "40 RIGHT", "10" }));
        Assert.Contains("sound: data/se/jump.wav", output);
        Assert.Contains("sound: data/se/spring.wav", output);     // 歩きでは 40 フレームでとどかない
    }

    [Fact]
    public void Box_is_carried_thrown_copied_made_and_discarded()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(NewGame, new[] {
            "22 RIGHT", "5", "Z", "30", "UP Z", "60",      // もつ、上になげる
            "A", "120",                                     // ハートの矢でコピー
            "A", "60", "D", "10" }));                       // コピーを出す、すてる
        string[] order = { "swing.wav", "throw.wav", "copy.wav", "charge_bullet.wav", "lostelem.wav" };
        // Each search starts at the previous match, so the five sounds must occur in this order.
        int at = 0;
        foreach (string se in order)
        {
            at = output.IndexOf("sound: data/se/" + se, at);
            Assert.True(at >= 0, se + " not played in order");
        }
    }

    [Fact]
    public void Enemies_move_hurt_and_are_beaten()
    {
        using var game = new GameRun();
        // ばねでスライムの囲いへとび、待つ：歩いてきたスライムにぶつかり、スライムはたおれる
        // ブロックをこえて右の壁まで歩き、ボスのクラゲの下を行き来して二度ぶつかってたおす
        string output = game.Play(Keys(NewGame, new[] { "80 RIGHT", "200" }, RunRight(3),
            new[] { "300 RIGHT" }, Enumerable.Repeat(new[] { "40 LEFT", "60 RIGHT" }, 6).SelectMany(s => s), new[] { "60", "C", "60" }));
        int spring = output.IndexOf("sound: data/se/spring.wav");
        int beaten = output.IndexOf("sound: data/se/parn.wav");
        // The pattern binds the index of the damage sound after the spring. The beaten sound must
        // come later still.
        Assert.True(spring >= 0 && output.IndexOf("sound: data/se/damage_2.wav", spring) is int hurt && hurt > spring && beaten > hurt);
        Assert.Contains("エルサパ | クラゲをやっつけた！", output);    // ボスのゲージが尽きたときのイベント
    }

    [Fact]
    public void Falling_into_the_pit_restarts_the_stage_and_counts_the_death()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(NewGame, new[] { "40 LEFT", "300" }));
        Assert.Contains("sound: data/se/fatal.wav", output);
        Assert.Contains("エルサパ | おちちゃった。もういちど！", output);
    }

    [Fact]
    public void Hits_down_to_no_hearts_knock_the_player_out_and_restart_the_stage_with_hearts_refilled()
    {
        using var game = new GameRun();
        // 穴の手前のトゲに立ちつづける：ハート 4 つぶん当たるとやられ、はじめから出直す。出直してもう一度
        string output = game.Play(Keys(NewGame, new[] { "10 LEFT", "300", "C", "100", "10 LEFT", "300" }));
        // Two fatal sounds split the output into 3 parts: the first run, the restarted run and
        // what follows.
        string[] runs = output.Split("sound: data/se/fatal.wav");
        Assert.Equal(3, runs.Length);
        Assert.Equal(4, Count(runs[0], "sound: data/se/damage_2.wav"));
        Assert.Contains("エルサパ | おちちゃった。もういちど！", runs[1]);       // 出直したステージのはじまり
        // Four hits again after the restart show that the hearts were refilled to four.
        Assert.Equal(4, Count(runs[1], "sound: data/se/damage_2.wav"));       // ハートはもとの 4 つ
    }

    [Fact]
    public void Goal_shows_the_result_saves_the_clear_and_goes_to_the_stage_select()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(NewGame, RunRight(18, "UP"), new[] { "100", "C", "100" }));
        int fanfare = output.IndexOf("sound: data/bgm/GimFanfare.ogg");
        Assert.True(fanfare >= 0);
        Assert.True(output.IndexOf("sound: data/bgm/soyokaze_select2.ogg", fanfare) > fanfare);

        byte[] save = File.ReadAllBytes(Path.Combine(game.Folder, "save_0.sav"));
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes("SAVE_KEY_PLACEHOLDER")[..16];
        // The same decryption as SelectTests.SaveLines: IV from the first 16 bytes, then the
        // ciphertext.
        string[] lines = Encoding.ASCII.GetString(aes.DecryptCbc(save[16..], save[..16])).Replace("\r", "").Split('\n');
        string first = lines[Array.IndexOf(lines, "<stagedat_1>") + 1];
        // Field 1 of the first line after <stagedat_1>.
        Assert.Equal("True", first.Split(',')[1]);                     // 最初のステージがクリア済み
    }

    [Fact]
    public void Pause_menu_pages_resume_and_leaves_for_the_stage_select()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(NewGame, new[] {
            "S", "30", "RIGHT", "20", "RIGHT", "20", "Z", "30",           // ページをめくり、キャンセルでつづける
            "S", "30", "DOWN", "5", "C", "20", "LEFT", "5", "C", "60" }));  // やめる → でる
        Assert.Contains("つづける | やめる", output);
        Assert.Contains("ハートの矢でギミックをコピーする女の子。", output);   // キャラのページ
        Assert.Contains("ステージからでますか？ | 　でる　　でない", output);
        Assert.Contains("sound: data/bgm/soyokaze_select2.ogg", output);
    }
}
