using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;
using V = ViewController;

public class ShareTests : Fixture
{
    MenuShare Shown()
    {
        StartApp();
        // The found target's copy can be looked up only after a frame, and content appears once
        // that copy is tracked.
        GameObject.Find("CloudRecognition").GetComponent<CloudRecoBehaviour>().ReportFound("k3x9_gremlin");
        Host.Frame();
        GameObject.Find("k3x9_gremlin").GetComponent<ImageTargetBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.True(Host.RunUntil(() => MenuAplicacio.go != null));
        Host.Frame();
        return Ar.GetComponent<MenuShare>();
    }

    MenuShare Photo()
    {
        MenuShare share = Shown();
        // One frame runs the screenshot coroutine far enough to open the share panel.
        share.StartCoroutine(share.TakeScreenshot());
        Host.Frame();
        return share;
    }

    [Fact]
    public void Photo_OpensSharePanelWritesPngAndClosesArAndContent()
    {
        Photo();
        Assert.True(V.panel_share.activeSelf);
        Assert.Same(MenuShare.foto, V.vShare_foto.mainTexture);
        // The photo is also written to zenmenix.png in the data folder.
        Assert.Equal(MenuShare.foto.EncodeToPNG(), File.ReadAllBytes(Path.Combine(data, "zenmenix.png")));
        Assert.False(V.panel_AR.activeSelf);
        Assert.False(V.vAR_gota_video.activeSelf);
        Assert.False(V.vAR_conjunt.activeSelf);
        Assert.True(V.vShare_pas_inicial.activeSelf);
        Assert.True(MenuAplicacio.go == null);
        Assert.False(DefaultTrackableEventHandlerBundleLocal.onTrack);
        // the open share panel keeps cloud recognition off
        Assert.False(SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled);
    }

    [Fact]
    public void Video_RecordButtonTwiceOpensShareVideoPanelWithThumbnail()
    {
        Shown();
        Assert.True(V.vAR_video.activeSelf);
        V.vAR_video.SendMessage("OnClick");
        // The first click starts recording and the second stops it. The share video panel opens
        // only after a frame.
        Assert.True(Capture.recording);
        Assert.False(V.panel_share_video.activeSelf);
        V.vAR_video.SendMessage("OnClick");
        Host.Frame();
        Assert.False(Capture.recording);
        Assert.True(V.panel_share_video.activeSelf);
        Assert.Equal(Screen.width, Assert.IsType<Texture2D>(V.vShareVideo_foto.mainTexture).width);
        Assert.Null(Capture.videoThumb);
        Assert.False(V.panel_AR.activeSelf);
        Assert.True(MenuAplicacio.go == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SaveToAlbum_WritesPngDrawsOverlayHalfASecondAndClosesSharePanel()
    {
        MenuShare share = Photo();
        share.SaveScreenShot();
        Assert.False(V.panel_share.activeSelf);
        Assert.True(V.panel_AR.activeSelf);
        Host.Frame();
        string overlay = "DrawTexture " + MenuShare.foto.name + " (0,0,1080,1920)";
        Assert.Contains(overlay, Host.Drawn);
        string png = Assert.Single(Directory.GetFiles(Path.Combine(data, "ZenmeNix Album")));
        Assert.StartsWith("ZenmeNix_", Path.GetFileName(png));
        // These are the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        // Counting the frame above, the overlay is still drawn after 21 frames (0.42 s) and gone
        // after 27 (0.54 s).
        Host.Run(20);
        Assert.Contains(overlay, Host.Drawn);
        Host.Run(6);
        Assert.DoesNotContain(overlay, Host.Drawn);
    }

    [Fact]
    public void FacebookStep_HidesFirstStepAndPlaysResizeFromStart()
    {
        StartApp();
        AnimationState resize = V.vShare_foto.GetComponent<Animation>()["resize2"];
        // The state is set mid-way and reversed, so the check below shows that the click rewinds
        // to 0 and restores speed 1.
        resize.time = 0.3f;
        resize.speed = -1;
        GameObject.Find("vShare_facebook").SendMessage("OnClick");
        Assert.False(V.vShare_pas_inicial.activeSelf);
        Assert.True(V.vShare_foto.GetComponent<Animation>().IsPlaying("resize2"));
        Assert.Equal((0f, 1f), (resize.time, resize.speed));
    }
}
