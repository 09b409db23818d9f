/*
 * Drives the title, file, option and deletion screens with key scripts, one fresh GameRun per
 * test. Some tests call Play twice on the same folder, so the second start sees the files the
 * first one wrote. LastFrame takes the text after ": " on the last "frame " line of output, the
 * screen at the moment the program ended. The save check decrypts save_0.sav the same way the
 * stage tests do.
 */
using System.Security.Cryptography;
using System.Text;

namespace Gardener.Tests;

/// <summary>
/// タイトル画面の仕事を、はじめからキーで動かす。決定は C、キャンセルは Z（decan_reverse = 1）。
/// タイトルは 64 フレームたってからキーを受けつける（title_counter &lt; stage_max のあいだはスキップだけ）。
/// </summary>
public class TitleTests
{
    // タイトル → ファイル画面
    static readonly string[] ToFiles = { "64", "C", "" };

    /// <summary>
    /// Joins the parts in order into one key script.
    /// </summary>
    static string[] Keys(params string[][] parts) => parts.SelectMany(p => p).ToArray();

    static string LastFrame(string output)
    {
        // Last throws if the output has no frame line at all.
        string line = output.Split('\n').Last(l => l.StartsWith("frame "));
        // Trailing CR is removed so the text compares the same on any line ending.
        return line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
    }

    [Fact]
    public void Owaru_and_escape_end_the_program()
    {
        using var game = new GameRun();
        // 終わっていれば、あとの F1 のスクリーンショットは書かれない
        Assert.Contains("sound: data/se/decide.wav", game.Play("64", "DOWN", "C", "F1"));
        Assert.False(game.Has("screen/Screenshot_0.bmp"));

        // A second run in the same folder, where ESCAPE on the first frame ends the program.
        game.Play("ESCAPE", "F1");
        Assert.False(game.Has("screen/Screenshot_0.bmp"));
    }

    [Fact]
    public void F1_writes_a_screenshot_at_the_first_free_number_once_a_press()
    {
        using var game = new GameRun();
        // F1 writes number 0. The empty frame releases it, and the 2-frame hold writes number 1
        // only once, so number 2 is never written.
        game.Play("F1", "", "2 F1");
        Assert.True(game.Has("screen/Screenshot_0.bmp"));
        Assert.True(game.Has("screen/Screenshot_1.bmp"));
        Assert.False(game.Has("screen/Screenshot_2.bmp"));
    }

    [Fact]
    public void Slot_1_writes_an_encrypted_save_and_leaves_the_file_screen()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(ToFiles, new[] { "C", "35" }));   // フェード 30 フレームのあとアクションへ
        Assert.Contains("000000 | 000000 | 000000 | オプション", output);  // 三つのスロットとカウンター
        // An empty last frame means the file screen was left.
        Assert.Equal("", LastFrame(output));

        // Garden.System.cs の Decrypt と同じ：AES-128-CBC、鍵はパスワードの先頭 16 バイト、IV はファイルの先頭
        byte[] save = File.ReadAllBytes(Path.Combine(game.Folder, "save_0.sav"));
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes("SAVE_KEY_PLACEHOLDER")[..16];
        string text = Encoding.ASCII.GetString(aes.DecryptCbc(save[16..], save[..16]));
        // Compared after removing CR, so either line ending passes.
        Assert.StartsWith("<area>\n0\n<clear>\n0,0,0\n<chara>\n0\n<common>\n2000\n", text.Replace("\r", ""));
    }

    [Fact]
    public void Trial_slots_2_and_3_refuse_and_cancel_goes_back_to_the_title()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(ToFiles, new[] { "DOWN", "", "C", "", "DOWN", "", "C", "", "Z", "2" }));
        // Three cansel sounds: slot 2, slot 3 and the Z that goes back to the title.
        Assert.Equal(3, output.Split("sound: data/se/cansel_1.wav").Length - 1);
        Assert.Equal("あそぶ！ | おわる", LastFrame(output));
        // Refused slots write no save at all.
        Assert.Empty(Directory.GetFiles(game.Folder, "*.sav"));
    }

    [Fact]
    public void Options_are_saved_on_leaving_and_read_at_the_next_start()
    {
        using var game = new GameRun();
        game.Play(Keys(ToFiles, new[] {
            "RIGHT", "", "C", "",                                  // 歯車 → オプション
            "RIGHT", "", "DOWN", "", "LEFT", "",                   // BGM +5、SE -5
            "DOWN", "", "C", "", "DOWN", "", "C", "",              // ウィンドウ、スピナー
            "D", "", "RIGHT", "", "DOWN", "", "RIGHT", "",         // そうさ：ダッシュ、すりぬけ床
            "DOWN", "", "RIGHT", "", "C", "2" }));                 // 決定とキャンセルを入れ替え、C はもうキャンセル
        string config = game.FileText("config.txt").Replace("\r", "");
        // BGM moves from 80 to 85 and SE from 80 to 75. The third and fourth lines become 0, and
        // the last line changes to 1,1,0.
        Assert.Equal("16,32,64,128,256,512,1024,0\n85,75\n0\n0\n1,1,0", config);

        // 次の起動では Z で決める。もう一度出ると読んだ値がそのまま書かれる
        string output = game.Play("64", "Z", "", "RIGHT", "", "Z", "", "C", "2");
        Assert.Matches(@"音楽\(BGM\) *　85 \| 効果音\(SE\) *75 \| ウィンドウ設定　フルスクリーン \| ロードスピナー　レインボー", output);
        // Leaving without changes writes back exactly what was read.
        Assert.Equal(config, game.FileText("config.txt").Replace("\r", ""));
    }

    [Fact]
    public void Key_config_takes_a_pad_button_and_swaps_one_already_on_another_row()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(ToFiles, new[] {
            "RIGHT", "", "C", "", "DOWN", "", "DOWN", "", "DOWN", "", "DOWN", "", "C", "",   // キーコンフィグ
            "DOWN", "", "C", "", "PAD7", "",                       // 攻撃（決定）にボタン 7
            "DOWN", "", "C", "", "PAD7", "",                       // ダッシュにもボタン 7：攻撃はダッシュのボタン 2 に
            "UP", "", "UP", "", "UP", "", "C", "2" }));            // もどる
        // Shown after the first assignment.
        Assert.Matches(@"攻撃（決定）　*7 \| ダッシュ（スキップ）　*2 \|", output);
        // Shown after the second assignment: the two rows have swapped.
        Assert.Matches(@"攻撃（決定）　*2 \| ダッシュ（スキップ）　*7 \|", output);
        Assert.StartsWith("32,1024,64,128,256,512,1024,0\n", game.FileText("config.txt").Replace("\r", ""));
        Assert.StartsWith("きほんそうさ", LastFrame(output));
    }

    [Fact]
    public void Others_open_the_three_texts_and_keep_the_sound_test_closed()
    {
        using var game = new GameRun();
        string output = game.Play(Keys(ToFiles, new[] {
            "DOWN", "", "DOWN", "", "RIGHT", "", "C", "",          // そのほか
            "C", "", "Z", "", "RIGHT", "",                         // ライセンス
            "C", "", "Z", "", "RIGHT", "",                         // 初めによんでね
            "C", "", "Z", "", "RIGHT", "",                         // 更新履歴
            "C", "2" }));                                          // サウンドテスト（体験版では閉じたまま）
        // 閉じなければ次のテキストへカーソルが動かない
        foreach (string name in new[] { "License.txt", "read_me.txt", "History.txt" })
        {
            // The first line of each text file must be shown between separators, proving that each
            // text was opened.
            Assert.Contains(" | " + game.FileText(name).Split('\n')[0].TrimEnd('\r') + " | ", output);
        }
        Assert.StartsWith("ライセンス初めによんでね更新履歴 | サウンドテスト | 　そのほか", LastFrame(output));
        Assert.DoesNotContain("ＢＧＭ", output);
    }

    // ファイル削除の画面：消しゴム、スロット 1
    static readonly string[] ToDelete = { "DOWN", "", "RIGHT", "", "RIGHT", "", "C", "", "UP", "", "C", "" };

    [Fact]
    public void Kesu_twice_deletes_the_save()
    {
        using var game = new GameRun();
        // Choosing slot 1 writes the save, and the script ends there.
        game.Play(Keys(ToFiles, new[] { "C" }));
        Assert.True(game.Has("save_0.sav"));

        // LEFT then C on the first prompt, then LEFT then C on the second: deleting needs two
        // confirmations.
        string output = game.Play(Keys(ToFiles, ToDelete, new[] { "LEFT", "", "C", "", "LEFT", "", "C", "2" }));
        Assert.Contains("このデータを消す？", output);
        Assert.Contains("消すと元に戻せません", output);
        Assert.Contains("削除されました！", output);
        Assert.False(game.Has("save_0.sav"));
    }

    [Fact]
    public void Nokosu_and_cancel_keep_the_save()
    {
        using var game = new GameRun();
        game.Play(Keys(ToFiles, new[] { "C" }));

        string output = game.Play(Keys(ToFiles, ToDelete, new[] {
            "C", "",                                               // のこす（はじめのカーソル）
            "C", "", "LEFT", "", "C", "", "Z", "2" }));            // 消す、そしてキャンセル
        Assert.Contains("消すと元に戻せません", output);
        Assert.DoesNotContain("削除されました！", output);
        Assert.True(game.Has("save_0.sav"));
        Assert.Contains("オプション", LastFrame(output));     // ファイル画面にもどった
    }
}
