/*
 * Shares one cleared save across all the tests in the class. The ClearedSave fixture plays a new
 * game to the first goal once and keeps the bytes of save_0.sav. Continued writes those bytes into
 * each fresh game copy, so every test starts at the title with slot 1 already cleared. Key scripts
 * are joined from fixed sequences with Keys. InOrder checks that the expected output appears in
 * sequence, and SaveLines decrypts the written save so its lines can be checked.
 */
using System.Security.Cryptography;
using System.Text;

namespace Gardener.Tests;

/// <summary>
/// ステージセレクト（エリアマップ、ステージマップ、もどる）と町のショップを、はじめからキーで動かす。
/// はじまりのステージを一度クリアしてできたセーブ（スロット1）を共有し、各テストはタイトルからそのファイルをつづける
/// （Title_loop：最初のステージがクリア済みならステージセレクトへ）。
/// エリアマップ：体験版ではスプリングホッパーだけが開いている。ステージマップ：1 - 2 - 3 が一本の道（1 はクリア済み）。
/// 1 - 2 の部屋 1：0 壁 | 1 ギミックハート（空中）| 3 スタート | 20 セーブポイント | 24-25 穴 | 38 とびら | 39 壁。部屋 2：2 到着点 | 18 ゴールのかぎ。
/// </summary>
public class SelectTests : IClassFixture<SelectTests.ClearedSave>
{
    /// <summary>新しいゲームではじまりのステージのゴールまで遊び、書かれたセーブをとっておく。</summary>
    public sealed class ClearedSave
    {
        /// <summary>
        /// The save bytes are kept in memory, so the game copy that wrote them can be deleted at
        /// once.
        /// </summary>
        public byte[] Save { get; }
        public string Output { get; }

        /// <summary>
        /// xUnit builds this fixture once for the whole class, so the long playthrough runs only
        /// once.
        /// </summary>
        public ClearedSave()
        {
            using var game = new GameRun();
            // Eighteen RunRight rounds with UP, then 100 frames so the goal sequence can finish
            // writing the save.
            Output = game.Play(Keys(StageTests.NewGame, StageTests.RunRight(18, "UP"), new[] { "100" }));
            Save = File.ReadAllBytes(Path.Combine(game.Folder, "save_0.sav"));
        }
    }

    // タイトル → スロット1 → エリアマップ
    static readonly string[] Continue = { "64", "C", "", "C", "100" };
    // エリアマップで決定：エリアのはじまり（stage_38）を右のゴールまで進んでクリアし、ステージマップへ
    static readonly string[] Opening = { "C", "100", "C", "20", "50 RIGHT", "UP", "100", "C", "120" };
    // エリアマップで A：町へ、右の店員まで歩いて決定で店をひらく
    static readonly string[] ToShop = { "A", "100", "40 RIGHT", "10", "C", "50" };

    // ステージマップで 2 まで歩いて決定し、はじまりのメッセージを送る
    static readonly string[] ToStage2 = { "RIGHT", "60", "C", "150", "C", "60" };
    const string Room2 = "エルサパ | とびらのむこう。ゴールのかぎはすぐそこ！";

    const string AreaMap = " 拠点へ | x2000 | けってい／キャンセル";

    readonly ClearedSave cleared;

    /// <summary>
    /// xUnit passes in the shared fixture.
    /// </summary>
    public SelectTests(ClearedSave cleared) => this.cleared = cleared;

    /// <summary>
    /// Joins the parts in order into one key script, one line per frame.
    /// </summary>
    static string[] Keys(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();

    GameRun Continued()
    {
        var game = new GameRun();
        // GameRun skips save_ files when it copies the folder, so this written save is the only
        // one in the copy.
        File.WriteAllBytes(Path.Combine(game.Folder, "save_0.sav"), cleared.Save);
        return game;
    }

    static int InOrder(string output, params string[] texts)
    {
        // Each search starts at the previous match, not after it. A repeated text proves a second
        // occurrence only when a different text lies between them.
        int at = 0;
        foreach (string text in texts)
        {
            at = output.IndexOf(text, at);
            Assert.True(at >= 0, text + " not shown in order");
        }
        // Returns where the last text starts, so callers can use Substring to check only what
        // follows it.
        return at;
    }

    // Garden.System.cs の Decrypt と同じ：AES-128-CBC、鍵はパスワードの先頭 16 バイト、IV はファイルの先頭
    static string[] SaveLines(GameRun game)
    {
        // The first 16 bytes are the IV and the rest is the ciphertext.
        byte[] save = File.ReadAllBytes(Path.Combine(game.Folder, "save_0.sav"));
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes("SAVE_KEY_PLACEHOLDER")[..16];
        // CR characters are dropped before splitting, so each line can be compared exactly.
        return Encoding.ASCII.GetString(aes.DecryptCbc(save[16..], save[..16])).Replace("\r", "").Split('\n');
    }

    [Fact]
    public void Area_map_follows_a_goal_or_a_cleared_save_and_decide_opens_the_area()
    {
        // Checked on the fixture's own run: the fanfare, then the select music, then the area map.
        InOrder(cleared.Output, "sound: data/bgm/GimFanfare.ogg", "sound: data/bgm/soyokaze_select2.ogg", AreaMap);

        using var game = Continued();
        string output = game.Play(Keys(Continue, new[] { "C", "100" }));
        InOrder(output, "sound: data/bgm/soyokaze_select2.ogg", AreaMap, "sound: data/se/decide.wav",
            "エルサパ | スプリングホッパーについた！ゴールのかぎをめざそう。");     // 開いたエリアのはじまり
    }

    [Fact]
    public void Stage_map_walks_the_path_replays_a_clear_event_and_plays_the_chosen_stage()
    {
        using var game = Continued();
        string output = game.Play(Keys(Continue, Opening, new[] {
            "S", "150", "C", "100",                 // クリア済みの 1 で回想：クリアイベントの部屋
            "RIGHT", "60", "C", "150" }));          // 2 まで歩いて決定
        InOrder(output, "1 - 1 はじまりのみち |  回想",
            "エルサパ | はじまりのみちをクリアした！", "1 - 1 はじまりのみち",
            "sound: data/se/select_3.wav", "1 - 2 ハコのおか", "sound: data/se/decide.wav",
            "エルサパ | ハコのおか。ハコをなげてすすもう。");
    }

    [Fact]
    public void Cancel_asks_to_go_back_sonomama_stays_and_modoru_returns_to_the_file_screen_then_to_the_stage_map()
    {
        const string Ask = "ファイルセレクトに | 戻りますか？ | 　もどる　　そのまま";
        using var game = Continued();
        string output = game.Play(Keys(Continue, new[] {
            "Z", "20", "C", "20",                   // そのまま（はじめのカーソル）
            "Z", "20", "LEFT", "", "C", "100",      // もどる
            "C", "100", "C", "150" }));             // 同じファイル：体験版はステージマップにもどり、1 を遊ぶ
        // The two Ask prompts are separated by the area map line, so InOrder really matches two
        // prompts.
        InOrder(output, Ask, ": " + AreaMap, Ask, "sound: data/se/decide.wav",
            "sound: data/bgm/GimmieGimmick.ogg", "000000 | 000000 | オプション",
            "1 - 1 はじまりのみち |  回想", "エルサパ | はじまりのみち。ばねとハコをためそう。");
    }

    [Fact]
    public void Shop_in_the_town_buys_with_decide_and_closing_it_writes_the_save()
    {
        using var game = Continued();
        string output = game.Play(Keys(Continue, ToShop, new[] { "C", "40", "Z", "30" }));
        InOrder(output, "ライフアップ500 | ギミックメモリー500 | チャージショット500 | ギミック46500 | ギミック53500 | さいだいライフが1ふえる。 | x  2000",
            "sound: data/se/coin.wav", "x  1500", "sound: data/se/cansel_1.wav");

        string[] save = SaveLines(game);
        // The line after <common> is the money: 2000 minus one 500 purchase.
        Assert.Equal("1500", save[Array.IndexOf(save, "<common>") + 1]);
        Assert.StartsWith("5,", save[Array.IndexOf(save, "<elsapa_stat>") + 1]);     // ライフ 4 → 5
    }

    [Fact]
    public void Closed_area_unopened_stage_and_a_price_beyond_the_money_refuse()
    {
        const string Refused = "sound: data/se/cansel_1.wav";
        using var game = Continued();

        // 体験版で閉じたエリア（下のシーサイドパニック）
        string output = game.Play(Keys(Continue, new[] { "DOWN", "", "C", "10" }));
        // Only the output after the area map's select sound is checked, so refusals before that
        // point do not count.
        string after = output.Substring(InOrder(output, AreaMap, "sound: data/se/select_3.wav"));
        Assert.Contains(Refused, after);
        Assert.DoesNotContain("decide.wav", after);

        // 2 はまだクリアしていない：3 へは歩けない
        output = game.Play(Keys(Continue, Opening, new[] { "RIGHT", "60", "RIGHT", "10" }));
        // The cursor stops at 1 - 2, and the refusal sound follows the second RIGHT.
        InOrder(output, "1 - 2 ハコのおか", Refused);
        Assert.DoesNotContain("1 - 3", output);

        // 500 ずつ 4 つ買うとお金は 0：5 つめは買えない
        output = game.Play(Keys(Continue, ToShop, new[] {
            "C", "40", "C", "40", "DOWN", "", "C", "40", "DOWN", "", "C", "40",
            "DOWN", "", "C", "10" }));
        // x 0 confirms that all four purchases went through before the fifth try.
        after = output.Substring(InOrder(output, "ギミック53500 | ギミックをおぼえる。 | x     0"));
        // Splitting on a text gives one more piece than it has matches, so 5 pieces mean 4 coin
        // sounds.
        Assert.Equal(4, output.Split("sound: data/se/coin.wav").Length - 1);
        Assert.Contains(Refused, after);
        Assert.DoesNotContain("coin.wav", after);
    }

    [Fact]
    public void Heart_taken_on_the_way_through_the_gate_to_the_goal_is_saved_and_counted_on_the_file_screen()
    {
        using var game = Continued();
        string output = game.Play(Keys(Continue, Opening, ToStage2, new[] {
            "30 LEFT", "9 C", "60",                               // 左の壁の上のハートにとびつく
            "255 RIGHT", "9 RIGHT C", "300 RIGHT", "UP", "150",   // 穴をとびこえ、右の壁のとびらで上
            "C", "60", "200 RIGHT", "UP", "200", "C", "100",      // 部屋 2 の右の壁のかぎで上、リザルトから決定
            "Z", "20", "LEFT", "", "C", "100" }));                // ファイルセレクトへもどる
        InOrder(output, "sound: data/se/power_up.wav", Room2, "sound: data/bgm/soyokaze_select2.ogg",
            "020100 | 000000 | 000000 | オプション");                  // クリア 2、ハート 1

        string[] save = SaveLines(game);
        // The line after <clear>.
        Assert.Equal("1,0,2", save[Array.IndexOf(save, "<clear>") + 1]);
        // The second line after <stagedat_1>.
        Assert.EndsWith(",True,True", save[Array.IndexOf(save, "<stagedat_1>") + 2]);     // 1 - 2 クリア、ハートあり
    }

    [Fact]
    public void Fall_after_the_savepoint_restarts_there_within_reach_of_the_gate()
    {
        using var game = Continued();
        string output = game.Play(Keys(Continue, Opening, ToStage2, new[] {
            "300 RIGHT", "300", "C", "60",                        // セーブポイントをとおって穴へ落ち、出直す
            "30 RIGHT", "9 RIGHT C", "200 RIGHT", "UP", "150" }));  // スタートからではとどかない近さ
        // The second Savepoint.wav follows fatal.wav, so the restart happened at the save point.
        InOrder(output, "sound: data/se/Savepoint.wav", "sound: data/se/fatal.wav", "sound: data/se/Savepoint.wav", Room2);
    }
}
