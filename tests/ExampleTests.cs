using System;
using System.IO;
using Xunit;

public class ExampleTests : Fixture
{
    [Fact]
    public void Start_PrintsStartUpContentAndPhotoFromRealDownloads()
    {
        var output = new StringWriter();
        // Console output is captured and always restored, even if Main throws, so later tests
        // print to the real console.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Assert.Equal(0, Program.Main()); }
        finally { Console.SetOut(console); }
        string text = output.ToString();
        Assert.Contains("update button shown True", text);
        Assert.Contains("dataset downloaded: version 46", text);
        Assert.Contains("BundleLocal: p7q2_poster, w4n8_mural", text);
        Assert.Contains("content shown: Gremlin(Clone) under k3x9_gremlin", text);
        Assert.Contains("cached: gremlin.png, gremlin.sion, gremlin.txt", text);
        Assert.Contains("share panel shown True, content closed True", text);
    }
}
