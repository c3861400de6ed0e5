using System;
using System.IO;

/// Loads a scene through the host's own scene code and drives it with the host's commands, each run with
/// a persistent data folder of its own.
public class HostRun
{
    public readonly Host Host;
    readonly StringWriter output = new StringWriter();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "hostrun-" + Guid.NewGuid().ToString("N"));

    public HostRun(string scene)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Host = new Host(output);
        Host.Load(scene);
    }

    /// Runs the commands and returns what the host printed since the last call.
    public string Run(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static string Play(string scene, params string[] commands) { return new HostRun(scene).Run(commands); }
}
