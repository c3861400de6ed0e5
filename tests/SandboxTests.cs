using Xunit;

/// The Sandbox scene, loaded and driven through the host as `dotnet run --project example -- Sandbox` does.
public class SandboxTests
{
    [Fact]
    public void SpinnerTurnsOneDegreeAFrame()
    {
        Assert.Contains("eulerAngles=(0.0, 30.0, 0.0)", HostRun.Play("Sandbox", "frames 30", "dump Spinner"));
    }

    [Fact]
    public void CoinFallsAtItsSpeed()
    {
        Assert.Contains("position=(0.0, -1.0, 0.0)", HostRun.Play("Sandbox", "frames 30", "dump Coin"));
    }
}
