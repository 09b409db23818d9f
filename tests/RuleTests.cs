/*
 * Runs the game's Garden class inside the test process and reads its private state through
 * reflection. The constructor copies the game folder through GameRun and makes the copy the
 * working directory, so all data loads from the copy. It then calls the startup and data-loading
 * methods and sets the stage fields before Load resets the action state. Step fills the key arrays
 * and calls the per-frame action methods one frame at a time, while Play runs the real main loop
 * with a scripted key stream on a redirected console. Dispose puts the working directory back
 * before the copy is deleted.
 */
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DxLibDLL;

namespace Gardener.Tests;

/// <summary>
/// はじまりのステージ（title/stage_38/1）をプログラムと同じ読み込みで組み、一フレームずつ進めてルールを見る。
/// データはゲームフォルダの写しから読む（作業フォルダをそこにする）。
/// </summary>
public class RuleTests : IDisposable
{
    /// <summary>
    /// Reflection flags that reach private and static members as well as public ones; every Get,
    /// Set and Call uses them.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder copy and its own
    /// Garden.
    /// </summary>
    readonly GameRun folder = new GameRun();
    readonly Garden game;
    /// <summary>
    /// Field initializers run before the constructor body, so this still holds the directory from
    /// before the switch to the copy.
    /// </summary>
    readonly string home = Environment.CurrentDirectory;
    /// <summary>
    /// Key state from the previous Step frame. A key counts as triggered only on a frame where it
    /// was not held before. It starts all zero, so the first frame of any key triggers.
    /// </summary>
    byte[] held = new byte[256];
    /// <summary>
    /// Runs after each main-loop iteration in Play. It does nothing unless a test replaces it to
    /// sample state on every frame.
    /// </summary>
    Action frame = () => { };

    public RuleTests()
    {
        // The code-page provider has to be registered before any game data is read, or non-Unicode
        // encodings cannot be obtained.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // Game data paths are relative, so this must come before the Garden is built and its data
        // is loaded.
        Environment.CurrentDirectory = folder.Folder;
        game = new Garden();
        // The three loaders run in this order, and the stage fields are set only afterwards, so
        // Load builds title/stage_38/1.
        Call("start_initialize");
        Call("Start_dataload");
        Call("Action_database_load");
        Set("area", "title"); Set("stage_id", 38); Set("stage_room", 1);
        Load();
    }

    /// <summary>
    /// Rebuilds the action state for whatever area, stage, room and character the fields hold now.
    /// Tests that change playchara_id or the stage call it again.
    /// </summary>
    void Load()
    {
        Call("Action_value_reset");
        Set("control_stop", false); Set("event_run", false); Set("event_read", false);   // はじまりのメッセージは飛ばす
    }

    public void Dispose()
    {
        // GameRun.Dispose swallows IOException, so a folder that is still the working directory
        // could be left behind silently.
        Environment.CurrentDirectory = home;
        folder.Dispose();
    }

    /// <summary>
    /// Chooses the first method with this name and this number of parameters. Argument types must
    /// match exactly, so Action_recipe_add is passed a short. The result is the method's return
    /// value, or null for void.
    /// </summary>
    object Call(string name, params object[] args) =>
        typeof(Garden).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(game, args);
    /// <summary>
    /// Unboxes to T, so T must be the field's exact type (short for scene and recipe_num, int for
    /// hp). Arrays come back by reference, so writing into them changes the live game.
    /// </summary>
    T Get<T>(string name) => (T)typeof(Garden).GetField(name, Any).GetValue(game);
    /// <summary>
    /// The value is not converted to the field type, which is why the tests cast scene to short.
    /// </summary>
    void Set(string name, object value) => typeof(Garden).GetField(name, Any).SetValue(game, value);
    /// <summary>
    /// Read again on each access, so it always follows the object the game holds at that moment.
    /// </summary>
    Objects Obj => Get<Objects>("obj");
    int Player => Get<int>("current_player");

    // キーを押したまま n フレーム進める（押しはじめのフレームだけ trigger）
    void Step(int n, params int[] keys)
    {
        // Each pass is one frame, with the same keys held throughout.
        for (int f = 0; f < n; f++)
        {
            // The game's own arrays are fetched and cleared on every frame, so keys from an
            // earlier Step call do not carry over.
            byte[] hit = Get<byte[]>("hitkey"), trigger = Get<byte[]>("trigger");
            Array.Clear(hit); Array.Clear(trigger);
            // Example: Step(1, 46) then Step(10, 46) triggers 46 only on the first frame, because
            // held[46] is already 1 after that. Step(1, 46); Step(5); Step(1, 46) triggers it
            // twice, because the empty step clears held.
            foreach (int k in keys) { hit[k] = 1; trigger[k] = held[k] == 0 ? (byte)1 : (byte)0; }
            // Copied because the game's array is cleared again on the next frame.
            held = (byte[])hit.Clone();
            Call("Action_chara_animation", Player);               // 技の時間（move_count）をすすめる
            // These calls run in a fixed order every frame: animation, objects, camera, hits,
            // effects. The assertions depend on this order.
            Call("Action_object_general");
            Call("Action_cammera");
            Call("Action_hit_general");
            Call("Action_effect_general");
        }
    }

    // Gerden.Main と同じく設定をつくり、同じループで台本のキーを一行一フレームで流し、出力を返す
    string Play(params string[] script)
    {
        // The real console is saved so the finally block can restore it even if the game throws.
        TextReader keys = Console.In; TextWriter screen = Console.Out;
        var output = new StringWriter();
        // The trailing newline completes the last script line, so that line is read as a full
        // frame.
        Console.SetIn(new StringReader(string.Join("\n", script) + "\n"));
        Console.SetOut(output);
        try
        {
            game.Config_make();
            DX.DxLib_Init();
            // frame() runs after Mainloop, so the callback sees the state at the end of each full
            // frame.
            while (DX.ProcessMessage() == 0) { DX.ScreenFlip(); game.Mainloop(); frame(); }
        }
        finally { Console.SetIn(keys); Console.SetOut(screen); }
        return output.ToString();
    }

    /// <summary>
    /// Scans the 256 object slots for the first live object with this element and id. First throws
    /// if there is none, which fails the test.
    /// </summary>
    int Find(int element, int id) => Enumerable.Range(0, 256).First(i => Obj.exist[i] && Obj.element[i] == element && Obj.id[i] == id);

    [Fact]
    public void Player_stands_on_the_floor_walks_to_a_wall_and_jumps_back_down()
    {
        Step(30);
        Assert.True(Obj.land[Player]);
        // With 32-pixel tiles, 13 * 32 - 16 = 400. Every test here uses this value as the standing
        // height on the floor.
        Assert.Equal(13 * 32 - 16, Obj.y[Player]);             // 足は床（14段目）の上

        Obj.x[Player] = 12 * 32;                                 // ばねとブロック（14列目）のあいだ
        Step(60, 205);                                           // 右
        // 14 * 32 - 32 = 416, one tile to the left of column 14, which starts at 448.
        Assert.Equal(14 * 32 - 32, Obj.x[Player]);               // ブロックの手前で止まる
        Assert.Equal(1, Obj.wallflag[Player]);                   // 右の壁

        Step(1, 46);                                             // C でジャンプ
        Step(10, 46);
        Assert.False(Obj.land[Player]);
        // 400 - 64 = 336, so the jump rose more than two tiles.
        Assert.True(Obj.y[Player] < 13 * 32 - 16 - 64);
        Step(60);
        Assert.True(Obj.land[Player]);
        Assert.Equal(13 * 32 - 16, Obj.y[Player]);
    }

    [Fact]
    public void Enemy_turns_at_walls_and_touching_the_boss_costs_a_heart_with_invincible_frames()
    {
        // Objects need a few frames to spawn before Find can see them.
        Step(5);
        int slime = Find(2, 1);
        var seen = new HashSet<int>();
        for (int f = 0; f < 200; f++)
        {
            Step(1);
            seen.Add(Obj.direct[slime]);
            // Between 480 and 608 pixels.
            Assert.InRange(Obj.x[slime], 15 * 32, 19 * 32);      // ブロックのあいだを行き来する
        }
        // Order sorts the directions, so this checks that both directions were seen during the 200
        // frames.
        Assert.Equal(new[] { -1, 1 }, seen.Order());

        // 40 * 32 = 1280.
        Obj.x[Player] = 40 * 32;
        Step(5);                                                 // カメラが近づくとボスが出る
        int boss = Find(2, 8);
        Assert.True(Get<bool>("boss_room"));
        Assert.Equal(boss, Get<int>("boss_num"));

        // Puts the player 16 pixels above the boss and advances one frame, so each call is one
        // frame of contact.
        void Touch() { Obj.x[Player] = Obj.x[boss]; Obj.y[Player] = Obj.y[boss] - 16; Step(1); }
        Touch();
        Assert.Equal(3, Obj.hp[Player]);
        Assert.Equal(1, Obj.hp[boss]);                           // ゲージが減る
        // The first hit, 20 touches and 15 steps make 36 frames. The touches all fall inside the
        // 30 invincible frames, and the later Touch comes after them.
        for (int f = 0; f < 20; f++) Touch();                    // 無敵のあいだはふれても減らない
        Assert.Equal(3, Obj.hp[Player]);
        Assert.True(Obj.invinsible[Player]);
        Step(15);
        Assert.False(Obj.invinsible[Player]);                    // 30 フレームで無敵が切れる
        Touch();
        Assert.Equal(2, Obj.hp[Player]);
        Assert.Equal(9, Obj.stat[boss]);                         // ボスはたおれる
    }

    [Fact]
    public void Knockback_from_a_hit_slows_to_a_stop_on_a_flat_floor()
    {
        // Moves the player near the boss so that it appears.
        Obj.x[Player] = 40 * 32;
        Step(5);
        int boss = Find(2, 8);
        // Placing the boss on top of the player makes the hit happen on the flat floor.
        Obj.x[boss] = Obj.x[Player]; Obj.y[boss] = Obj.y[Player];
        Step(1);                                                 // 床の上でふれて左へはじかれる
        double hit = Obj.x[Player];
        Step(40);
        Assert.Equal(0, Obj.vx[Player]);
        // The slide must be between 32 and 128 pixels.
        Assert.InRange(hit - Obj.x[Player], 32, 4 * 32);          // 床の上をすこしすべって止まる
    }

    [Fact]
    public void Drake_lifts_off_after_a_double_jump_and_lands_back_into_walking()
    {
        Set("playchara_id", 6);                                  // キャラクターセレクトでドレイクをえらんだとき
        Load();
        Step(30);
        // A Step(5) between presses clears held, so each C is a fresh trigger.
        Step(1, 46); Step(5); Step(1, 46); Step(5); Step(1, 46); // ジャンプ、空中ジャンプ、もう一度 C でとびたつ
        Assert.Equal(1, Obj.mode[Player]);
        Step(120);
        Assert.True(Obj.land[Player]);
        Assert.Equal(0, Obj.mode[Player]);                       // 着地して歩きにもどる
        double x = Obj.x[Player];
        Step(20, 205);
        Assert.True(Obj.x[Player] > x);
    }

    [Fact]
    public void Dolce_crafts_a_known_recipe_from_enough_materials_and_is_refused_with_too_few()
    {
        Set("playchara_id", 1);                                  // キャラクターセレクトでドルチェをえらんだとき
        Load();
        // The argument must be a short so that Call's reflection matches the method.
        Call("Action_recipe_add", (short)0);                     // ステージの recipe_add 0：レシピ 1 はしろい素材 2 つでハコ
        // This is the live array, so writing into have changes the materials the game sees.
        int[] have = Get<material>("mat").material_num;
        // Counts live objects with element 4 and id 19, the boxes that crafting makes.
        int Boxes() => Enumerable.Range(0, 256).Count(i => Obj.exist[i] && Obj.element[i] == 4 && Obj.id[i] == 19);
        Step(30);
        int boxes = Boxes();
        // Exactly the two materials the recipe needs, so one craft uses them all up.
        have[2] = 2;
        Step(1, 30); Step(1); Step(1, 46); Step(5);              // A でクラフト、C でつくる
        Assert.Equal(boxes + 1, Boxes());
        Assert.Equal(0, have[2]);
        // Repeats the same keys with have[2] now 0.
        Step(1, 30); Step(1); Step(1, 46); Step(5);              // 素材がたりない
        Assert.Equal(boxes + 1, Boxes());
        Assert.True(Obj.crafting[Player]);
        // Recipes 1 to 8 added on top of 0 bring the count to 9.
        for (short n = 1; n < 9; n++) Call("Action_recipe_add", n);   // recipe_add で 9 つめのレシピまで
        Assert.Equal(9, Get<short>("recipe_num"));
    }

    [Fact]
    public void Dolce_chosen_on_the_character_select_opens_her_own_stage_map_and_decide_plays_her_stage()
    {
        // Setting initialize to false lets the main loop set the scene up on its next frame.
        Set("scene", (short)6); Set("initialize", false);          // elsapa_clear のファイルだけが開くキャラクターセレクト
        string output = Play("60", "RIGHT", "20", "C", "150");    // となりのドルチェをえらんで決定
        Assert.Contains("sound: data/bgm/Dolce_s_SweetsLand.ogg", output);
        Assert.Contains("9 - 1  | けってい／キャンセル", output);
        Assert.Equal(14, Get<int>("mappos_x")); // Worldmap_D のステージ 1 の場所に立つ
        Assert.Equal(8, Get<int>("mappos_y"));

        // Play keeps the same Garden, so this run continues from the map position reached above.
        output = Play("C", "200");
        Assert.Contains("ドルチェ | しろい素材を2つあつめて、Aでハコをつくろう。", output);   // Worldmap_D/stage_0 のはじまり
    }

    [Fact]
    public void A_map_with_many_objects_and_no_material_tileset_keeps_its_floor()
    {
        string map = Path.Combine("data", "stage", "title", "stage_38", "1.tmx");
        // The lazy, Singleline pattern spans lines but removes only the material tileset block.
        string tmx = Regex.Replace(File.ReadAllText(map), " <tileset firstgid=\"97\" name=\"material\".*?</tileset>\n", "", RegexOptions.Singleline);   // 素材のないステージ
        // One hundred extra objects, all at 0,0.
        string objects = string.Concat(Enumerable.Range(1, 100).Select(i =>
            $"  <object id=\"{i}\" x=\"0\" y=\"0\">\n   <properties>\n    <property name=\"memo\" value=\"{i}\"/>\n   </properties>\n  </object>\n"));
        // Written to the copy in the working directory. Load then rebuilds the room from the
        // edited map.
        File.WriteAllText(map, tmx.Replace("</map>", " <objectgroup id=\"2\" name=\"memo\">\n" + objects + " </objectgroup>\n</map>"));
        Load();
        Step(30);
        Assert.True(Obj.land[Player]);
        Assert.Equal(13 * 32 - 16, Obj.y[Player]);             // 床のチップは素材にならない
    }

    [Fact]
    public void Restart_refills_the_hearts_halves_the_money_and_forgets_the_copy_unless_remembered()
    {
        // Both passes run on the same Garden. Each pass sets hp, money and the copy again before
        // restarting.
        foreach (bool memory in new[] { false, true })
        {
            Obj.hp[Player] = 1;
            Set("Money", 10);
            Get<int[]>("replicate_id")[0] = 19;
            Set("gimmick_memorie", memory);
            Set("map_restart", true);
            Set("fade_end", true);
            Call("Action_restart");
            // Polls every 10 ms while loading or map_restart stays set, giving up after 500 tries
            // (about 5 s). If the restart never finishes, the asserts below fail.
            for (int t = 0; t < 500 && (Get<bool>("loading") || Get<bool>("map_restart")); t++) Thread.Sleep(10);

            Assert.Equal(Get<int>("Player_hp"), Obj.hp[Player]);
            // The 10 set above is halved to 5.
            Assert.Equal(5, Get<int>("Money"));
            // -1 when the copy is forgotten.
            Assert.Equal(memory ? 19 : -1, Get<int[]>("replicate_id")[0]);
            Assert.Equal(13 * 32 - 16, Obj.y[Player]);           // スタート地点にもどる
            // 4 * 32 = 128, the start column.
            Assert.Equal(4 * 32, Obj.x[Player]);
        }
    }

    [Fact]
    public void Each_character_chosen_on_the_character_select_plays_her_stage_with_its_message_hud_pause_and_a_timed_move()
    {
        foreach (int chosen in new[] { 0, 2, 3, 4, 5, 6, 7, 1 })   // ドルチェのあとのステージセレクトは彼女のステージマップのままなので最後に
        {
            Set("scene", (short)6); Set("initialize", false);      // elsapa_clear のファイルだけが開くキャラクターセレクト
            var stats = new List<int>();
            // Records the player's stat on every stage frame that is not loading, so a move shows
            // up even if it has ended by the time the run stops.
            frame = () => { if (Get<short>("scene") == 1 && !Get<bool>("loading")) stats.Add(Obj.stat[Player]); };
            var keys = new List<string> { "60" };
            // Each RIGHT moves the cursor one character, so the id reached equals chosen.
            for (int i = 0; i < chosen; i++) keys.AddRange(new[] { "RIGHT", "5" });
            keys.AddRange(new[] { "C", "100" });                   // 決定してステージセレクトへ
            if (chosen != 1) keys.AddRange(new[] { "C", "100" });  // エリアマップからステージマップへ（ドルチェは自分のステージマップから）
            keys.AddRange(new[] { "C", "200", "C", "100",         // ステージ 1 のはじまりのメッセージを送る
                                  "S", "30", "Z", "30",           // ポーズメニューをひらいてつづける
                                  "UP Z", "60" });                // 上+Z の技
            string output = Play(keys.ToArray());

            Assert.Equal(chosen, Obj.id[Player]);
            // はじまりのメッセージ（エルサパのファイルでははじめにエリアのオープニング、ほかはステージ 1）
            var message = Regex.Match(output, "x0 \\| (エルサパ|ドルチェ) \\| ");
            // The pause menu is searched for only after the message, so the checks depend on their
            // order.
            int pause = output.IndexOf("つづける | やめる", message.Index + 1);
            // The HUD line ": x0" must appear after the pause menu.
            Assert.True(message.Success && pause > message.Index && output.IndexOf(": x0\n", pause) > pause, chosen + ": message, pause menu, HUD");
            bool moves = chosen != 1 && chosen != 2;               // ドルチェは素材なしでは、ライオンは技をもたない
            // Stat values of 46 and above count as a move here.
            Assert.Equal(moves, stats.Any(s => s >= 46));
            Assert.Contains(Obj.stat[Player], new[] { 0, 1 });     // 技がおわって立つか歩く
            Assert.True(Obj.gravity[Player]);
        }
    }

    [Fact]
    public void Tails_boomerang_steered_up_after_it_hits_a_block_ends_the_move()
    {
        Set("playchara_id", 3);                                  // キャラクターセレクトでテイルをえらんだとき
        Load();
        Step(30);
        Obj.x[Player] = 12 * 32;
        // Walking right for 20 frames from 12 * 32 leaves the player facing the block.
        Step(20, 205);                                           // ブロック（14列目）の手前で右を向く
        Step(1, 44);                                             // Z でブーメラン
        // Up is held for 40 frames after throwing, including the frames after the boomerang hits
        // the block.
        Step(40, 200);                                           // ブロックに当たって消えたあとも上でうごかす
        Assert.Equal(0, Obj.stat[Player]);
    }

    [Fact]
    public void Dolces_magnet_hammer_and_feather_from_her_stage_start_her_moves_and_without_them_z_starts_none()
    {
        Set("playchara_id", 1);                                  // キャラクターセレクトでドルチェをえらんだとき
        Set("area", "Worldmap_D"); Set("stage_id", 0); Set("stage_room", 1);
        Load();
        int[] have = Get<material>("mat").material_num;
        // Returns the stat on the press frame itself, then lets 60 frames pass so the next press
        // starts from rest.
        int Press(params int[] keys) { Step(1, keys); int stat = Obj.stat[Player]; Step(60); return stat; }
        Step(30);
        Assert.Equal(0, Press(44));                              // 素材なし：Z も上+Z も下+Z も技にならない
        Assert.Equal(0, Press(200, 44));
        Assert.Equal(0, Press(208, 44));

        // A long walk, so all three pickups are reached.
        Step(200, 205);                                          // 右の壁まで歩いて磁石、ハンマー、羽根をひろう
        Assert.Equal(new[] { 1, 1, 1 }, new[] { have[5], have[7], have[10] });
        Assert.Equal(48, Press(44));                             // 磁石：Z で heavy_kick
        Assert.Equal(47, Press(200, 44));                        //       上+Z で cool_dash
        Assert.Equal(51, Press(208, 44));                        // ハンマー：下+Z で dolce_huge_ham
        Assert.Equal(50, Press(203, 44));                        //          横+Z で dolce_dash_ham
        // The 25 frames let the jump reach its fall before C is pressed again.
        Step(1, 46); Step(25);                                   // 羽根：ジャンプして落ちはじめてから C で空中ジャンプ
        Assert.Equal(4, Press(46));
    }

    [Fact]
    public void Back_to_town_from_dolces_stage_map_stands_the_player_in_town_room_1()
    {
        Set("scene", (short)6); Set("initialize", false);          // elsapa_clear のファイルだけが開くキャラクターセレクト
        // A on Dolce's stage map goes back to town.
        string output = Play("60", "RIGHT", "20", "C", "150", "A", "200");   // ドルチェのステージマップで A：町にもどる
        Assert.Equal("town", Get<string>("area"));
        Assert.Equal(1, Get<int>("stage_room"));
        Assert.True(Obj.land[Player]);
        Assert.Equal(13 * 32 - 16, Obj.y[Player]);               // 床の上に立つ
        // fatal.wav does not appear, so the player did not fall on arrival.
        Assert.DoesNotContain("fatal.wav", output);
    }
}
