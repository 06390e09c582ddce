using Xunit;

public class SmokeTests : Play
{
    [Fact]
    public void Opens()
    {
        Assert.Contains("screen MenuUI", Do("show"));
    }
}
