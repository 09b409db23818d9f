using System.Diagnostics;

namespace Gardener.Tests;

/// <summary>
/// ゲームをプレイヤーと同じように起動する：新しい一時フォルダにゲームフォルダを写し、
/// キーの台本を標準入力に流して、出力と書かれたファイルを読む。
/// </summary>
public sealed class GameRun : IDisposable
{
#if DEBUG
    const string Configuration = "Debug";
#else
    const string Configuration = "Release";
#endif
    static readonly string GameFolder = FindGameFolder();

    public string Folder { get; }
    public string Output { get; private set; } = "";

    public GameRun()
    {
        Folder = Path.Combine(Path.GetTempPath(), "gimmickheart_" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(GameFolder, "*", SearchOption.AllDirectories))
        {
            string rel = Path.GetRelativePath(GameFolder, file);
            if (rel == "config.txt" || rel.StartsWith("save_") || rel.StartsWith("screen")) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, rel)));
            File.Copy(file, Path.Combine(Folder, rel));
        }
        Directory.CreateDirectory(Path.Combine(Folder, "screen"));
    }

    static string FindGameFolder()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "src", "Gardener.csproj"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "src", "bin", Configuration, "net10.0");
    }

    /// <summary>台本の一行が一フレーム（"3 RIGHT Z" は三フレーム）。終わると窓が閉じる。</summary>
    public string Play(params string[] script)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(Folder, "Gardener.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var game = Process.Start(start);
        var stdout = game.StandardOutput.ReadToEndAsync();
        var stderr = game.StandardError.ReadToEndAsync();
        foreach (string line in script) game.StandardInput.WriteLine(line);
        game.StandardInput.Close();
        if (!game.WaitForExit(180_000)) { game.Kill(true); throw new TimeoutException(stdout.Result); }
        Output = stdout.Result;
        Assert.True(game.ExitCode == 0, Output + stderr.Result);
        return Output;
    }

    public string FileText(string name) => File.ReadAllText(Path.Combine(Folder, name));
    public bool Has(string name) => File.Exists(Path.Combine(Folder, name));

    public void Dispose()
    {
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
