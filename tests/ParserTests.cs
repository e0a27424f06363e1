using System;
using System.Linq;
using Xunit;

public class ParserTests : Fixture
{
    const string Dl = "https://dl.dropboxusercontent.com/s/";
    /// <summary>
    /// Gives each key the value key + "1". For example, "a b" becomes {"a":"a1","b":"b1"}.
    /// </summary>
    static string Rec(string keys) => "{" + string.Join(",", keys.Split(' ').Select(k => $"\"{k}\":\"{k}1\"")) + "}";

    [Fact]
    public void JSONParser_ReadsEveryKey()
    {
        const string k = "name android iphone video bundleurl version videoversion size imagetarget password estatic drag hole sphere resize gyro edit reorientar record";
        var b = new JSONParser().ParseString(Rec(k));
        Assert.Equal(k.Split(' ').Select(x => x + "1"), new[] { b.BundleName, b.AndroidBundle, b.IphoneBundle, b.Video, b.BundleDetailUrl,
            b.Version, b.VideoVersion, b.Size, b.ImageTarget, b.Password, b.Estatic, b.Drag, b.Hole, b.Sphere, b.Resize, b.Gyro, b.Edit, b.Reorientar, b.Record });
    }

    [Fact]
    public void JSONParser_SkipsPiecesAndUnknownKeys_LastRepeatWins_ThrowsOnValuesItCannotHold()
    {
        // A piece without a colon and an unknown key are skipped. The second "name" wins, "size"
        // keeps only "s", and a key never given stays null.
        var b = new JSONParser().ParseString("{\"name\":\"a\",junk,\"foo\":\"x\",\"name\":\"c\",\"size\":\"s\":\"t\"}");
        Assert.Equal(("c", "s", null), (b.BundleName, b.Size, b.Video));
        var p = new JSONParser();
        // A comma or colon inside a value, or an unquoted value, throws ArgumentException.
        Assert.ThrowsAny<ArgumentException>(() => p.ParseString("{\"name\":\"a,b\"}"));
        Assert.ThrowsAny<ArgumentException>(() => p.ParseString("{\"bundleurl\":\"http://x\"}"));
        Assert.ThrowsAny<ArgumentException>(() => p.ParseString("{\"version\":3}"));
    }

    [Fact]
    public void JSONParserEstatic_ParseString_ReadsEveryKey()
    {
        var b = new JSONParserEstatic().ParseString(Rec("v vv e d s r g ed ro re"));
        Assert.Equal(new[] { "v1", "vv1", "e1", "d1", "s1", "r1", "g1", "ed1", "ro1", "re1" },
            new[] { b.Version, b.VideoVersion, b.Estatic, b.Drag, b.Sphere, b.Resize, b.Gyro, b.Edit, b.Reorientar, b.Record });
    }

    [Fact]
    public void JSONParserEstatic_GenerateMetaData_ReadBackByParseString()
    {
        var p = new JSONParserEstatic();
        // Every flag given, even "0" or "", is written as "1". The last two arguments pass through
        // as version and video version.
        var b = p.ParseString(p.GenerateMetaData("x", "0", "", "y", "z", "w", "q", "n", "2", "7"));
        Assert.Equal(new[] { "1", "1", "1", "1", "1", "1", "1", "1", "2", "7" },
            new[] { b.Estatic, b.Sphere, b.Gyro, b.Resize, b.Drag, b.Edit, b.Reorientar, b.Record, b.Version, b.VideoVersion });
        // Null flags are left out and a null version is written as "". A null video version is
        // left out and reads back as null.
        string m = p.GenerateMetaData(null, "s", null, null, null, null, null, null, null, null);
        Assert.Equal("{\"s\":\"1\",\"v\":\"\"}", m);
        b = p.ParseString(m);
        Assert.Equal(("1", null, null, ""), (b.Sphere, b.Estatic, b.VideoVersion, b.Version));
    }

    [Fact]
    public void JSONParserConf_ReadsItsThreeKeys()
    {
        var c = new JSONParserConf().ParseString("{\"vibracio\":\"1\",\"qr_scan\":\"0\",\"other\":\"9\",\"qr_window\":\"2\"}");
        Assert.Equal(("1", "0", "2"), (c.Vibracio, c.QRScan, c.QRWindow));
    }

    [Fact]
    public void JSONParserDivises2_SecondFieldIsTheRate_FewerFieldsLeaveItNull()
    {
        var p = new JSONParserDivises2();
        Assert.Equal("1.08", p.ParseString("\"EURUSD=X\",1.08,\"1/1/2024\"").DivisesRate);
        Assert.Null(p.ParseString("\"EURUSD=X\"").DivisesRate);
        Assert.Null(p.ParseString("").DivisesRate);
    }

    [Fact]
    public void FormatURLCloud_GivesMetadataAddressAndBundleName()
    {
        var f = With("t", typeof(FormatURLCloud)).GetComponent<FormatURLCloud>();
        f.GetURLMetaData("k3x9_gremlin");
        // The folder is everything before the last underscore, and the name is everything after
        // the first. So "a_b_c" gives folder a_b and name b_c, and a name with no underscore
        // throws.
        Assert.Equal((Dl + "k3x9/gremlin.txt?dl=1", "gremlin"), (f.bundleMeta, f.bundleName));
        f.GetURLMetaData("a_b_c");
        Assert.Equal((Dl + "a_b/b_c.txt?dl=1", "b_c"), (f.bundleMeta, f.bundleName));
        Assert.ThrowsAny<ArgumentException>(() => f.GetURLMetaData("gremlin"));
    }

    [Fact]
    public void FormatURLZenmeNix_GivesTokenAddress()
    {
        // The id and the token hash are split at "=". Input without "=", or as short as "short",
        // throws.
        Assert.Equal(Dl + "id.txt?token_hash=hash&dl=1", FormatURLZenmeNix.GetURLMetaData("arlink://id=hash"));
        Assert.ThrowsAny<ArgumentException>(() => FormatURLZenmeNix.GetURLMetaData("arlink://idhash"));
        Assert.ThrowsAny<ArgumentException>(() => FormatURLZenmeNix.GetURLMetaData("short"));
    }
}
