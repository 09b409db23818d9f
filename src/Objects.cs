/*
 * Object state stored as parallel arrays: each public array has one element per slot, and index i
 * in every array describes the same object. Subclasses reuse the full set and add their own arrays
 * sized by their own constants. Every instance allocates all of these arrays at construction, so
 * even an empty subclass such as Player carries the full footprint. No methods are defined here;
 * other code reads and writes the arrays by slot index.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Gardener
{
    public class Objects
    {
        /// <summary>
        /// Capacity shared by every per-slot array below; valid slot indices are 0 to 1023.
        /// </summary>
        public const int object_max = 1024;

        /// <summary>
        /// Per-slot flag that other code can test before reading the remaining arrays for that
        /// index.
        /// </summary>
        public bool[] exist = new bool[object_max];
        public int[] element = new int[object_max]; //要素配列
        /// <summary>
        /// Positions and the vx/vy pairs are doubles, so sub-pixel values persist between frames;
        /// other x/y pairs such as svx, fvx, rvx and wvx follow the same pattern.
        /// </summary>
        public double[] x = new double[object_max];
        public double[] y = new double[object_max];
        public double[] vx = new double[object_max];
        public double[] vy = new double[object_max];
        public double[] extend = new double[object_max];
        public double[] angle = new double[object_max];
        public double[] exrate_x = new double[object_max];
        public double[] exrate_y = new double[object_max];
        public bool[] front = new bool[object_max]; //true -> front
        public int[] stat = new int[object_max];    //ステータスが何個も入る
        public int[] mode = new int[object_max];
        public bool[] modechange = new bool[object_max];
        public bool[] in_water = new bool[object_max];
        public bool[] dive = new bool[object_max];
        public bool[] out_water = new bool[object_max];
        public int[] take_id = new int[object_max];
        public int[] carried = new int[object_max];
        public bool[] land = new bool[object_max];  //着地判定:true  着地してない:false
        public bool[] landing = new bool[object_max];// 初回着地状態 : true
        public bool[] gravity = new bool[object_max];// 重力フラグ : true
        public bool[] flict = new bool[object_max]; //方向転換
        public bool[] ghost = new bool[object_max];
        public bool[] heavy = new bool[object_max]; //鉄を自らの側に吸引しない
        public bool[] magnets = new bool[object_max]; //true -> magnets ok
        public bool[] magforce = new bool[object_max];
        public bool[] foelaser = new bool[object_max]; //敵側のレーザーに当たると消える
        public int[] jumpcnt = new int[object_max];
        public int[] slidecnt = new int[object_max];
        public int[] stepcnt = new int[object_max];
        public int[] dashcnt = new int[object_max];
        public int[] flycnt = new int[object_max];
        public int[] keycnt = new int[object_max];
        public int[] pratform_cnt = new int[object_max];
        public bool[] pratform_down = new bool[object_max];
        public int[] atkcnt = new int[object_max];
        public int[] dmgcnt = new int[object_max];
        public int[] hitcnt = new int[object_max];
        public int[] gimcnt = new int[object_max];
        public bool[] jumpflag = new bool[object_max];
        /// <summary>
        /// jump_num and several counters further down are short rather than int, limiting them to
        /// -32768 to 32767.
        /// </summary>
        public short[] jump_num = new short[object_max];
        public int[] coyote_time = new int[object_max];
        public int[] jump_buffer = new int[object_max];
        public int[] wallflag = new int[object_max];
        public bool[] wallrun = new bool[object_max];
        public int[] dashflame = new int[object_max];
        public int[] atkflame = new int[object_max];
        public bool[] function = new bool[object_max];
        public int[] func_num = new int[object_max]; //↑は二つ取ってくる
        public bool[] ability_run = new bool[object_max]; //アビリティが使用中か否か
        public double[] svx = new double[object_max];
        public double[] svy = new double[object_max];
        public int[] s_hit_id = new int[object_max];
        public double[] fvx = new double[object_max];
        public double[] fvy = new double[object_max];
        public bool[] ride = new bool[object_max];
        public bool[] riding = new bool[object_max];
        public int[] ride_id = new int[object_max];
        public bool[] block = new bool[object_max];
        public double[] grabity_spd = new double[object_max];
        public double[] grabity_lim = new double[object_max];
        public bool[] invinsible = new bool[object_max];
        public bool[] gimmickrun = new bool[object_max];
        public int[] streaming = new int[object_max];
        public short[] dmg_count = new short[object_max];
        public short[] inv_count = new short[object_max];
        public short[] inv_limit = new short[object_max];
        public bool[] control_stop = new bool[object_max];
        public short[] control_count = new short[object_max];
        public short[] control_limit = new short[object_max];

        public double[] rvx = new double[object_max];
        public double[] rvy = new double[object_max];
        public double[] el_vx = new double[object_max]; //エレベーター速度
        public double[] el_vy = new double[object_max];
        public double[] wvx = new double[object_max];
        public double[] wvy = new double[object_max]; //床のｘとyの速度代入して、加算させる

        public bool[] collide = new bool[object_max];
        public double[] col_x = new double[object_max];
        public double[] col_y = new double[object_max];
        public bool[] collide_check = new bool[object_max];
        /// <summary>
        /// Square matrix indexed by two slot numbers, 1024 by 1024 bools, about one million entries
        /// per instance.
        /// </summary>
        public bool[,] hit_check = new bool[object_max, object_max]; //ヒットチェック
        public double[] hit_x = new double[object_max];
        public double[] hit_y = new double[object_max];
        public int[] direct = new int[object_max];
        public int[] type = new int[object_max];
        public int[] chara_id = new int[object_max];

        public bool[] draw = new bool[object_max];
        public int[] handle = new int[object_max];
        public int[] anima_id = new int[object_max];
        /// <summary>
        /// The anima_* arrays share the slot index with handle, so a slot's graphic and its
        /// animation settings are read together.
        /// </summary>
        public int[] anima_num = new int[object_max]; //このIMGが何枚つながっているか
        public int[] anima_stat = new int[object_max]; //下の5つにて制御
        public int[] anima_type = new int[object_max];  //アニメーション毎回するなら0、動作1回なら1、アニメ終了がないのなら2、ローカルに管理するなら3
        public int[] anima_spd = new int[object_max]; //アニメーションスピード用
        public bool[] anima_grafixed = new bool[object_max];
        public bool[] zanzo = new bool[object_max];
        public short[] zanzo_cnt = new short[object_max];
        public short[] zanzo_limit = new short[object_max];

        public bool[] fase = new bool[object_max];
        public int[] fase_type = new int[object_max];
        public int[] fase_count = new int[object_max];
        public int[] fase_x = new int[object_max];
        public int[] fase_y = new int[object_max];
        public int[] f_handle = new int[object_max];

        public int[] emohandle = new int[object_max];
        public int[] flame = new int[object_max];
        public int[] g_id = new int[object_max];
        public int[] gtype = new int[object_max]; //エフェクトが後に消されるか、動作が終わるまで残るかを使い分ける->anima_typeが今後変更されても平気なように採用
        /// <summary>
        /// g_name, move_type, shot_type and order_name are string arrays whose elements start as
        /// null until assigned.
        /// </summary>
        public string[] g_name = new string[object_max];
        /// <summary>
        /// Up to 8 child effect indices per slot; the second dimension fixes that limit, and
        /// child_obj below uses the same limit.
        /// </summary>
        public int[,] child_ef = new int[object_max, 8]; //エフェクトの子のエフェクトを持つことで、親が消えた時に子も道連ーれ
        /// <summary>
        /// Up to 64 child bullet indices per slot, more than the 8 allowed for effects and objects.
        /// </summary>
        public int[,] child_bullet = new int[object_max, 64];//相殺するときに、親ごと消せるように、子の情報も保存する
        public int[,] child_obj = new int[object_max, 8];      //道連初級編
        public int[] dmg_eraser = new int[object_max];
        public int[] parent_elem = new int[object_max];
        public int[] parent = new int[object_max]; //親
        public bool[] follow = new bool[object_max]; //追尾式
        public int[] follow_dir = new int[object_max];
        public double[] follow_x = new double[object_max];
        public double[] follow_y = new double[object_max];

        public int[] turn_graf = new int[object_max];

        public int[] id = new int[object_max];
        public int[] hp = new int[object_max]; //体力変数
        public int[] power = new int[object_max]; //攻撃力
        public int[] wait_cnt = new int[object_max];
        public bool[] moving = new bool[object_max];
        /// <summary>
        /// The move_* arrays form one group per slot: start, end and acceleration values as
        /// doubles, with move_count, move_endf and move_typecnt as integer counters.
        /// </summary>
        public string[] move_type = new string[object_max];
        public double[] move_x = new double[object_max];
        public double[] move_y = new double[object_max];
        public double[] move_ivx = new double[object_max];
        public double[] move_ivy = new double[object_max];
        public double[] move_acx = new double[object_max];
        public double[] move_acy = new double[object_max];
        public double[] move_stx = new double[object_max];
        public double[] move_sty = new double[object_max];
        public double[] move_enx = new double[object_max];
        public double[] move_eny = new double[object_max];
        public int[] move_count = new int[object_max];
        public int[] move_endf = new int[object_max];
        public int[] move_typecnt = new int[object_max];
        public double[] move_angle = new double[object_max];
        public double[] move_sang = new double[object_max];
        public double[] move_radius = new double[object_max];

        //特殊攻撃用の変数
        //弾幕だけでなく、レーザーやぶつかり数を制限したオブジェクト(小隕石)を打ち出す用
        //命令読み取りが始まったらこの値を動かしてオブジェクトを出す
        //オブジェが出せない数を超えたら書く命令はスカす
        //ターン切り替えで数を減算する

        public string[] shot_type = new string[object_max];
        /// <summary>
        /// The shot_* group holds per-slot settings; shot_graf, shot_div, shot_blend and shot_blpal
        /// use short.
        /// </summary>
        public int[] shot_num = new int[object_max];
        public int[] shot_rect = new int[object_max];
        public double[] shot_ang = new double[object_max];
        public double[] shot_speed = new double[object_max];
        public short[] shot_graf = new short[object_max];
        public short[] shot_div = new short[object_max];
        public short[] shot_blend = new short[object_max];
        public short[] shot_blpal = new short[object_max];
        // Bullet中にstatを持たせる
        public int[] line = new int[object_max];
        public int[] spone_id = new int[object_max];

        #region パレット系統

        public int[] bright_r = new int[object_max];
        public int[] bright_g = new int[object_max];
        public int[] bright_b = new int[object_max]; //グラフィックの赤成分と置き換え
        public int[] blender = new int[object_max]; //合成モードの変数
        /// <summary>
        /// Because blend_pal is 0 to 255, any change by pal_add through pal_inclese or pal_decrece
        /// has to stay in that range.
        /// </summary>
        public int[] blend_pal = new int[object_max]; //合成比率0 ~ 255
        public bool[] pal_decrece = new bool[object_max];
        public bool[] pal_inclese = new bool[object_max];
        public int[] pal_add = new int[object_max];
        //合成比率を変化させるタイプ、指定した数値を加算または減算させて変化

        #endregion

        #region 対話系統

        public int[] close_dir = new int[object_max]; //1 -> ok および talk X 0 -> ng
        public int[] con_time = new int[object_max]; //会話の繰り返し用回数
        public int[] rutain_count = new int[object_max];
        public int[] rutain_wait = new int[object_max];
        public bool[] action_excute = new bool[object_max]; //行動実行用関数　会話イベント時は１で止める
        public int[] event_id = new int[object_max]; //イベントリストから持ってくる
        public short[] trigger_key = new short[object_max];
        public bool[] no_grafic = new bool[object_max]; //グラフィックを出すか否か(いらない気がする)

        //行動強制起動可能な特殊フラグ  trishが押されたら再生
        public bool[] event_order = new bool[object_max];

        //吹き出し系統
        public bool[] fukidashi_pop = new bool[object_max];
        public short[] fukidashi = new short[object_max];
        public int[] fuki_graf = new int[object_max];
        public short[] fuki_count = new short[object_max];

        //立ち絵用
        public int[] illust = new int[object_max];
        public short[] illust_cnt = new short[object_max];
        public bool[] illust_show = new bool[object_max]; //立ち絵表示変数  off -> falseon -> true

        public bool[] touch_ex = new bool[object_max]; //もっと対話させる

        public short[] addeffect = new short[object_max]; //特殊エフェクト　汗や怒りなど書き写し

        //敵がボスかどうか判定
        public bool[] Boss = new bool[object_max];

        //これlistの中でどのidを読み込んでるか指定する(基本的に入力した順)
        public bool[] program = new bool[object_max];
        public int[] order_line = new int[object_max];
        public string[] order_name = new string[object_max]; //命令の基準を定める
        public int[] order_actid = new int[object_max]; //行動基準を定める

        //追加のエフェクトを指定する
        public int[] attack_stat = new int[object_max];

        //敵単体で動く敵行動パターン表変数
        public short[,] act_table = new short[object_max, 32]; //ループ命令で構文を分割
        public int[] table_cnt = new int[object_max];
        public int[] bunique_cnt = new int[object_max];

        //最終報酬
        public bool[] Final_attack = new bool[object_max];

        #endregion

        //モブに付随するフラグ要素
        public bool[] walking = new bool[object_max];

        //悪魔系の敵が使うメタル耐性
        public bool[] metalresist = new bool[object_max]; //金属耐性

        /// <summary>
        /// These two arrays have 256 entries, not object_max, so they are per instance and are not
        /// indexed by object slot.
        /// </summary>
        public byte[] im_hitkey = new byte[256];
        public byte[] im_trgger = new byte[256];


        public bool[] crafting = new bool[object_max]; //クラフトで生成される
        public int[] think_fade = new int[object_max];

        //回転運動で使う変数
        public bool[] circle_right = new bool[object_max]; //右側で回る？
        public int[] circle_move = new int[object_max];

        //ハート召喚
        public bool[] materialize = new bool[object_max];
        public bool[] Nomateria = new bool[object_max];
    }

    /// <summary>
    /// Adds no fields, so a Player instance is the base slot arrays and nothing more; Enemy below
    /// is the same.
    /// </summary>
    class Player : Objects
    {

    }

    class Enemy : Objects
    {

    }

    class Hit : Objects //攻撃用の当たり判定ね
    {
        /// <summary>
        /// Hit's own arrays use hit_max, which matches object_max at 1024, so Hit and base slot
        /// indices line up.
        /// </summary>
        public const int hit_max = 1024;

        public int[] end = new int[hit_max]; //終了後
        public bool[] capture = new bool[hit_max];
        public bool[] stream = new bool[hit_max];
        /// <summary>
        /// A second 1024 by 1024 matrix; together with the inherited hit_check, a Hit instance
        /// holds about two million bools.
        /// </summary>
        public bool[,] hit_object = new bool[hit_max, hit_max];
    }

    class Effect : Objects //エフェクト素件
    {
        /// <summary>
        /// Effect's extra arrays are sized by effect_max, also 1024, so slot i lines up with the
        /// base arrays.
        /// </summary>
        public const int effect_max = 1024;
        
        public int[] anima_max = new int[effect_max];   //アニメーション最大枚数
        public int[] anima_ini = new int[effect_max];
        public bool[] animanual = new bool[effect_max];    //手動操作
        public bool[] aniloop = new bool[effect_max];  //アニメ一周目か否か[1週目がおわってない:false 1週目終わった:true]

        public int[] end_flame = new int[effect_max];  //エフェクトの表示時間

        public int[] loop_num = new int[effect_max];   //ループ回数
        public int[] loop_max = new int[effect_max];   //ループ最大回数
        public int[] end = new int[effect_max];

        public bool[] object_ef = new bool[effect_max];
        public int[] object_handle = new int[effect_max]; //tureの場合、一時メモリを作ってオブジェクトのアニメーションをコピー
        public string[] bullet_type = new string[effect_max]; //弾のエフェクト+その効力付与
        public string[] bullet_effect = new string[effect_max];//弾のエフェクトに影響を及ぼす
        public string[] bullet_efname = new string[effect_max];
        public int[] bullet_taget = new int[effect_max];
        public double[] bullet_spd = new double[effect_max];//弾の速度
        public string[] bullet_finalef = new string[effect_max];

        //切り替え要素
        public bool[] wall_erase = new bool[effect_max]; //1であたったら消える(貫通用のエフェクト)moveに切り替え
        public bool[] obj_erase = new bool[effect_max]; //1であたったら消える(よけ用のエフェクト)

        //spone用
        public int[] effect_pal = new int[effect_max];

        //属性レーザーフラグ
        public int[] lx = new int[effect_max];
        public int[] ly = new int[effect_max];         //xyでレーザーを固定化する
        public double[] laser_vx = new double[effect_max];
        public double[] laser_vy = new double[effect_max]; //レーザーから計算されるvx,vyの値→オブジェクトの当たり判定計算して押し戻しへ
        public double[] width = new double[effect_max];
        public double[] height = new double[effect_max];   //長方形の幅を指定、拡張時に使用
        public bool[] deadline = new bool[effect_max];    //パターン変化で使用する

        //EXスキル
        public double[] decrese = new double[effect_max];    //補正値
        
    }

    class picture : Objects //背景書き換えに使える
    {
        /// <summary>
        /// Up to 8 handles per slot, with 1024 rows matching object_max.
        /// </summary>
        public int[,] anihandle = new int[1024, 8];
    }

    /// <summary>
    /// Standalone class that does not inherit Objects; it holds only a 256-entry int array.
    /// </summary>
    class material
    {
        const short material_max = 256;
        public int[] material_num = new int[256];
    }
}
