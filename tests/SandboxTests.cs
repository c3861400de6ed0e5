using System;
using System.IO;
using Xunit;

/// The Sandbox scene, loaded and driven through the host as `dotnet run --project example -- Sandbox` does.
public class SandboxTests
{
    static string Play(string scene, params string[] commands)
    {
        StringWriter output = new StringWriter();
        Host host = new Host(output);
        host.Load(scene);
        foreach (string c in commands) host.Run(c);
        return output.ToString();
    }

    [Fact]
    public void SpinnerTurnsOneDegreeAFrame()
    {
        Assert.Contains("eulerAngles=(0.0, 30.0, 0.0)", Play("Sandbox", "frames 30", "dump Spinner"));
    }

    [Fact]
    public void CoinFallsAtItsSpeed()
    {
        Assert.Contains("position=(0.0, -1.0, 0.0)", Play("Sandbox", "frames 30", "dump Coin"));
    }
}
