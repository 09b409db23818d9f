// DxLib の代わり（スタブ）: DxLibDotNet.dll（DxLib.dll のラッパー）の置き換え。
// This is a plain stand-in for DxLib, the Windows renderer/input/sound library that no registry serves.
// It holds only the DX members the game calls. Keys come from standard input, a line a frame
// ("3 RIGHT Z" holds RIGHT and Z for 3 frames); the text drawn in a frame and each sound played
// are printed on standard output; pictures are blank placeholders; files are read for real.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace DxLibDLL
{
    public static class DX
    {
        public const int TRUE = 1;
        public const int FALSE = 0;

        public const int DX_SCREEN_BACK = -2;
        public const int DX_BLENDMODE_NOBLEND = 0;
        public const int DX_BLENDMODE_ALPHA = 1;
        public const int DX_BLENDMODE_ADD = 2;
        public const int DX_BLENDMODE_MULA = 30;
        public const int DX_PLAYTYPE_BACK = 1;
        public const int DX_PLAYTYPE_LOOP = 3;
        public const int DX_SOUNDDATATYPE_FILE = 3;
        public const int DX_FSRESOLUTIONMODE_DESKTOP = 0;
        public const int DX_INPUT_PAD1 = 1;

        // キーコード（DirectInput のスキャンコード）
        public const int KEY_INPUT_ESCAPE = 1;
        public const int KEY_INPUT_1 = 2, KEY_INPUT_2 = 3, KEY_INPUT_3 = 4, KEY_INPUT_4 = 5, KEY_INPUT_5 = 6;
        public const int KEY_INPUT_6 = 7, KEY_INPUT_7 = 8, KEY_INPUT_8 = 9, KEY_INPUT_9 = 10, KEY_INPUT_0 = 11;
        public const int KEY_INPUT_W = 17;
        public const int KEY_INPUT_A = 30, KEY_INPUT_S = 31, KEY_INPUT_D = 32;
        public const int KEY_INPUT_Z = 44, KEY_INPUT_X = 45, KEY_INPUT_C = 46;
        public const int KEY_INPUT_F1 = 59;
        public const int KEY_INPUT_UP = 200, KEY_INPUT_LEFT = 203, KEY_INPUT_RIGHT = 205, KEY_INPUT_DOWN = 208;

        static readonly Dictionary<string, int> keyNames = new Dictionary<string, int>
        {
            { "ESCAPE", KEY_INPUT_ESCAPE }, { "F1", KEY_INPUT_F1 }, { "UP", KEY_INPUT_UP }, { "DOWN", KEY_INPUT_DOWN },
            { "LEFT", KEY_INPUT_LEFT }, { "RIGHT", KEY_INPUT_RIGHT }, { "Z", KEY_INPUT_Z }, { "X", KEY_INPUT_X },
            { "C", KEY_INPUT_C }, { "A", KEY_INPUT_A }, { "S", KEY_INPUT_S }, { "D", KEY_INPUT_D }, { "W", KEY_INPUT_W },
            { "0", KEY_INPUT_0 }, { "1", KEY_INPUT_1 }, { "2", KEY_INPUT_2 }, { "3", KEY_INPUT_3 }, { "4", KEY_INPUT_4 },
            { "5", KEY_INPUT_5 }, { "6", KEY_INPUT_6 }, { "7", KEY_INPUT_7 }, { "8", KEY_INPUT_8 }, { "9", KEY_INPUT_9 },
            { "PADDOWN", -0x1 }, { "PADLEFT", -0x2 }, { "PADRIGHT", -0x4 }, { "PADUP", -0x8 },
        };

        static readonly object sync = new object();
        static readonly byte[] keys = new byte[256];
        static int pad;
        static int holdFrames;
        static int frame;
        static readonly Stopwatch clock = new Stopwatch();
        static long nextFlip;
        static int nextHandle = 1;
        static readonly Dictionary<int, (int x, int y)> graphSize = new Dictionary<int, (int, int)>();
        static readonly Dictionary<int, string> soundFile = new Dictionary<int, string>();
        static readonly Dictionary<int, int> soundVolume = new Dictionary<int, int>();
        static readonly Dictionary<int, int> soundPlaying = new Dictionary<int, int>(); // 値: 止まるフレーム（-1 はループ）
        static readonly Dictionary<int, (string[] lines, int pos)> files = new Dictionary<int, (string[], int)>();
        static readonly StringBuilder drawn = new StringBuilder();
        static int lastY = int.MinValue;
        static string lastPrinted = "";

        static int NewHandle() { lock (sync) { return nextHandle++; } }

        // ウィンドウとフレーム
        public static int DxLib_Init() { clock.Start(); return 0; }
        public static int DxLib_End() { Console.Out.Flush(); return 0; }

        /// <summary>
        /// DxLib's ProcessMessage handles window messages and gives -1 once the window is closed;
        /// this stub instead advances the frame counter and gives -1 only when standard input ends,
        /// and a line with a leading count such as "3" keeps its keys for that many calls.
        /// </summary>
        public static int ProcessMessage()
        {
            lock (sync)
            {
                frame++;
                if (holdFrames > 0) { holdFrames--; return 0; }
                string line = Console.In.ReadLine();
                if (line == null) return -1;
                Array.Clear(keys);
                pad = 0;
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int start = 0;
                if (words.Length > 0 && int.TryParse(words[0], out int n))  // 先頭の数はフレーム数
                {
                    holdFrames = Math.Max(n, 1) - 1;
                    start = 1;
                }
                for (int i = start; i < words.Length; i++)
                {
                    string w = words[i].ToUpperInvariant();
                    if (w.StartsWith("PAD") && int.TryParse(w.Substring(3), out int b) && b >= 1 && b <= 12) pad |= 0x10 << (b - 1);
                    else if (keyNames.TryGetValue(w, out int code))
                    {
                        if (code < 0) pad |= -code; else keys[code] = 1;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// DxLib waits for vertical sync here and shows the back screen; this stub only sleeps so
        /// flips come at least 16 ms apart, prints the frame's text when it differs from the last
        /// printed text, and drops one-shot sounds whose end frame has passed.
        /// </summary>
        public static int ScreenFlip()
        {
            long wait = nextFlip - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
            nextFlip = Math.Max(nextFlip, clock.ElapsedMilliseconds) + 1000 / 60;
            lock (sync)
            {
                string text = drawn.ToString();
                if (text != lastPrinted)
                {
                    Console.WriteLine("frame " + frame + ": " + text);
                    lastPrinted = text;
                }
                drawn.Clear();
                lastY = int.MinValue;
                foreach (int h in new List<int>(soundPlaying.Keys))
                {
                    if (soundPlaying[h] >= 0 && soundPlaying[h] <= frame) soundPlaying.Remove(h);
                }
            }
            return 0;
        }

        /// <summary>
        /// DxLib gives milliseconds from the system timer; here the value is worked out from the
        /// frame counter alone, so it moves only when ProcessMessage runs (frame 120 gives 120 *
        /// 1000 / 60 = 2000).
        /// </summary>
        public static int GetNowCount(int UseRDTSCFlag = 0) { return frame * 1000 / 60; }

        // 入力
        public static int CheckHitKey(int KeyCode) { lock (sync) { return keys[KeyCode & 0xff]; } }
        public static int GetHitKeyStateAll(byte[] KeyStateBuf) { lock (sync) { Array.Copy(keys, KeyStateBuf, Math.Min(256, KeyStateBuf.Length)); } return 0; }
        public static int GetJoypadInputState(int InputType) { lock (sync) { return pad; } }

        // 文字の描画（テキストとして出力）
        static void Text(int y, string s)
        {
            lock (sync)
            {
                if (drawn.Length > 0 && y != lastY) drawn.Append(" | ");
                drawn.Append(s);
                lastY = y;
            }
        }
        public static int DrawString(int x, int y, string String, uint Color, uint EdgeColor = 0) { Text(y, String); return 0; }
        public static int DrawStringToHandle(int x, int y, string String, uint Color, int FontHandle, uint EdgeColor = 0, int VerticalFlag = 0) { Text(y, String); return 0; }
        public static int CreateFontToHandle(string FontName, int Size, int Thick, int FontType = -1, int CharSet = -1, int EdgeSize = -1, int Italic = 0, int Handle = -1) { return NewHandle(); }

        // 画像（中身のないプレースホルダー）
        static int NewGraph(int x, int y) { lock (sync) { int h = nextHandle++; graphSize[h] = (x, y); return h; } }
        /// <summary>
        /// DxLib gives -1 when the picture cannot be loaded; this stub never opens the file and
        /// always gives a new handle whose size is 0 by 0.
        /// </summary>
        public static int LoadGraph(string FileName, int NotUse3DFlag = 0) { return NewGraph(0, 0); }
        public static int LoadBlendGraph(string FileName) { return NewGraph(0, 0); }
        public static int MakeGraph(int SizeX, int SizeY, int NotUse3DFlag = 0) { return NewGraph(SizeX, SizeY); }
        public static int MakeScreen(int SizeX, int SizeY, int UseAlphaChannel = 0) { return NewGraph(SizeX, SizeY); }
        public static int LoadDivGraph(string FileName, int AllNum, int XNum, int YNum, int XSize, int YSize, int[] HandleBuf)
        {
            for (int i = 0; i < AllNum && i < HandleBuf.Length; i++) HandleBuf[i] = NewGraph(XSize, YSize);
            return 0;
        }
        public static int GetGraphSize(int GrHandle, out int SizeX, out int SizeY)
        {
            lock (sync)
            {
                graphSize.TryGetValue(GrHandle, out var s);
                SizeX = s.x; SizeY = s.y;
                return graphSize.ContainsKey(GrHandle) ? 0 : -1;
            }
        }
        public static uint GetColor(int Red, int Green, int Blue) { return (uint)((Red & 0xff) << 16 | (Green & 0xff) << 8 | (Blue & 0xff)); }
        public static int DrawGraph(int x, int y, int GrHandle, int TransFlag) { return 0; }
        public static int DrawRotaGraph(int x, int y, double ExRate, double Angle, int GrHandle, int TransFlag, int TurnFlag = 0) { return 0; }
        public static int DrawRotaGraph2(int x, int y, int cx, int cy, double ExtRate, double Angle, int GrHandle, int TransFlag, int TurnFlag = 0) { return 0; }
        public static int DrawModiGraph(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int GrHandle, int TransFlag) { return 0; }
        public static int DrawBox(int x1, int y1, int x2, int y2, uint Color, int FillFlag) { return 0; }
        public static int DrawCircle(int x, int y, int r, uint Color, int FillFlag = 1, int LineThickness = 1) { return 0; }
        public static int SetDrawBlendMode(int BlendMode, int BlendParam) { return 0; }
        public static int SetDrawBright(int RedBright, int GreenBright, int BlueBright) { return 0; }
        public static int SetTransColor(int Red, int Green, int Blue) { return 0; }
        public static int SetDrawScreen(int DrawScreen) { return 0; }
        public static int GetDrawScreenGraph(int x1, int y1, int x2, int y2, int GrHandle, int UseClientFlag = 1) { return 0; }

        // 画面の保存（真っ白な BMP）
        public static int SaveDrawScreen(int x1, int y1, int x2, int y2, string FileName, int SaveType = 0, int Jpeg_Quality = 80, int Jpeg_Sample2x1 = 1, int Png_CompressionLevel = -1)
        {
            int w = x2 - x1, h = y2 - y1, row = (w * 3 + 3) & ~3, size = 54 + row * h;
            byte[] bmp = new byte[size];
            for (int i = 54; i < size; i++) bmp[i] = 0xff;
            bmp[0] = (byte)'B'; bmp[1] = (byte)'M';
            BitConverter.GetBytes(size).CopyTo(bmp, 2);
            BitConverter.GetBytes(54).CopyTo(bmp, 10);
            BitConverter.GetBytes(40).CopyTo(bmp, 14);
            BitConverter.GetBytes(w).CopyTo(bmp, 18);
            BitConverter.GetBytes(h).CopyTo(bmp, 22);
            BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
            BitConverter.GetBytes((short)24).CopyTo(bmp, 28);
            BitConverter.GetBytes(row * h).CopyTo(bmp, 34);
            try { File.WriteAllBytes(FileName, bmp); } catch (IOException) { return -1; } catch (UnauthorizedAccessException) { return -1; }
            return 0;
        }

        // 音（再生したファイル名を出力する）
        public static int SetCreateSoundDataType(int SoundDataType) { return 0; }
        public static int LoadSoundMem(string FileName, int BufferNum = 3, int UnionHandle = -1)
        {
            lock (sync) { int h = nextHandle++; soundFile[h] = FileName; soundVolume[h] = 255; return h; }
        }
        public static int PlaySoundMem(int SoundHandle, int PlayType, int TopPositionFlag = 1)
        {
            lock (sync)
            {
                if (!soundFile.ContainsKey(SoundHandle)) return -1;
                soundPlaying[SoundHandle] = PlayType == DX_PLAYTYPE_LOOP ? -1 : frame + 1;
                Console.WriteLine("sound: " + soundFile[SoundHandle]);
                return 0;
            }
        }
        public static int StopSoundMem(int SoundHandle) { lock (sync) { soundPlaying.Remove(SoundHandle); } return 0; }
        /// <summary>
        /// DxLib gives 1 for as long as the sound is audible; here a one-shot sound ends about one
        /// frame after it starts, when the first ScreenFlip after the next ProcessMessage drops it.
        /// A looped sound stays playing until StopSoundMem.
        /// </summary>
        public static int CheckSoundMem(int SoundHandle)
        {
            lock (sync) { return !soundFile.ContainsKey(SoundHandle) ? -1 : soundPlaying.ContainsKey(SoundHandle) ? 1 : 0; }
        }
        public static int ChangeVolumeSoundMem(int VolumePal, int SoundHandle) { lock (sync) { soundVolume[SoundHandle] = VolumePal; } return 0; }
        /// <summary>
        /// In DxLib, SetVolumeSoundMem takes a volume in hundredths of a decibel, while
        /// ChangeVolumeSoundMem takes 0 to 255. This stub stores both values the same way and never
        /// uses the stored volume.
        /// </summary>
        public static int SetVolumeSoundMem(int VolumePal, int SoundHandle) { lock (sync) { soundVolume[SoundHandle] = VolumePal; } return 0; }
        public static int SetLoopSamplePosSoundMem(int LoopSamplePosition, int SoundHandle) { return 0; }
        public static int SetCurrentPositionSoundMem(long SamplePosition, int SoundHandle) { return 0; }

        // ファイル読み込み（作業フォルダからの相対パス、UTF-8）
        public static int FileRead_open(string FilePath, int ASync = 0)
        {
            string[] lines;
            try { lines = File.ReadAllText(FilePath, Encoding.UTF8).Split('\n'); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) { return 0; }
            int count = lines.Length;
            if (lines[count - 1].Length == 0) count--;  // 最後の改行のあとに空行は作らない
            for (int i = 0; i < count; i++) lines[i] = lines[i].TrimEnd('\r');
            lock (sync) { int h = nextHandle++; files[h] = (lines[..count], 0); return h; }
        }
        public static long FileRead_size(string FilePath)
        {
            try { return new FileInfo(FilePath).Exists ? new FileInfo(FilePath).Length : -1; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) { return -1; }
        }
        public static int FileRead_eof(int FileHandle)
        {
            lock (sync) { return files.TryGetValue(FileHandle, out var f) && f.pos < f.lines.Length ? 0 : 1; }
        }
        public static int FileRead_gets(StringBuilder Buffer, int BufferSize, int FileHandle)
        {
            lock (sync)
            {
                Buffer.Clear();
                if (!files.TryGetValue(FileHandle, out var f) || f.pos >= f.lines.Length) return -1;
                string line = f.lines[f.pos];
                files[FileHandle] = (f.lines, f.pos + 1);
                if (line.Length > BufferSize - 1) line = line.Substring(0, BufferSize - 1);
                Buffer.Append(line);
                return line.Length;
            }
        }
        public static int FileRead_close(int FileHandle) { lock (sync) { files.Remove(FileHandle); } return 0; }

        // ウィンドウ設定とアーカイブ（何も変えない）
        public static int SetWindowText(string WindowText) { return 0; }
        public static int SetOutApplicationLogValidFlag(int Flag) { return 0; }
        public static int SetDXArchiveKeyString(string KeyString) { return 0; }
        public static int SetDXArchiveExtension(string Extension) { return 0; }
        public static int ChangeWindowMode(int Flag) { return 0; }
        public static int SetGraphMode(int ScreenSizeX, int ScreenSizeY, int ColorBitDepth, int RefreshRate = 60) { return 0; }
        public static int SetWindowSizeExtendRate(double ExRateX, double ExRateY = -1.0) { return 0; }
        public static int SetFullScreenResolutionMode(int ResolutionMode) { return 0; }
        public static int SetAlwaysRunFlag(int Flag) { return 0; }
    }
}
