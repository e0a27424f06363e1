using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ContentTests : Fixture
{
    /// <summary>
    /// Builds an Animation on a new "obj" with one clip per (name, length) pair. Later code looks
    /// clips up by these names.
    /// </summary>
    static Animation Anim(params (string n, float l)[] clips)
    {
        var a = new GameObject("obj").AddComponent<Animation>();
        foreach (var c in clips) Clip(a, c.n, c.l);
        return a;
    }

    static T Make<T>(string name = "s") where T : Component => With(name, typeof(T)).GetComponent<T>();
    static AudioSource Audio(GameObject go) { var s = go.AddComponent<AudioSource>(); s.clip = new AudioClip(); return s; }

    // A take (0.4 s) and a short loop (0.1 s) on "obj", driven by a script of type t with audio.
    static (Animation a, GameObject s, dynamic c) Take(Type t)
    {
        // Only the exit-take test uses the 1 s "exit" clip. The other tests leave it unplayed.
        var a = Anim(("take", .4f), ("loop", .1f), ("exit", 1f));
        var s = With("s", t);
        Audio(s);
        dynamic c = s.GetComponent(t);
        c.ObjecteAnimat = a.gameObject; c.take = a["take"].clip; c.nextTakeLoop = a["loop"].clip; c.hasNextTake = true;
        return (a, s, c);
    }

    /// <summary>
    /// This collider is created once for the whole class and is never reset by the fixture. Tests
    /// only pass it as the collider of trigger messages.
    /// </summary>
    static readonly Collider hand = new BoxCollider();
    /// <summary>
    /// Acceleration is applied for one frame and then set back to zero, so each call is a single
    /// shake rather than a held one.
    /// </summary>
    static void Shake() { Host.Acceleration(new Vector3(0, 0, 3)); Host.Frame(); Host.Acceleration(Vector3.zero); }

    [Fact]
    public void ColliderActivateAnimacio_EnterPlaysTakeAndAudioThenLoop()
    {
        var (a, s, c) = Take(typeof(ColliderActivateAnimacio));
        c.hasAudio = true;
        Host.Frame();
        s.SendMessage("OnTriggerEnter", hand);
        Assert.True(a.IsPlaying("take") && s.GetComponent<AudioSource>().isPlaying);
        // Each Host frame advances 0.02 s, so 21 frames (0.42 s) carry the 0.4 s take past its end
        // and into the loop.
        Host.Run(21);
        Assert.True(a.IsPlaying("loop"));
    }

    [Fact]
    public void ColliderActivateAnimation_EnterPlaysTakeThenLoop()
    {
        var (a, s, c) = Take(typeof(ColliderActivateAnimation));
        Host.Frame();
        s.SendMessage("OnTriggerEnter", hand);
        Assert.True(a.IsPlaying("take"));
        Host.Run(21);
        Assert.True(a.IsPlaying("loop"));
    }

    [Fact]
    public void ColliderActivateAnimation_ExitTakeStopsAudioAndLoopNeverStarts()
    {
        var (a, s, c) = Take(typeof(ColliderActivateAnimation));
        c.hasAudio = c.hasTakeSortida = c.stopAudioSortida = true; c.takeSortida = a["exit"].clip;
        Host.Frame();
        s.SendMessage("OnTriggerEnter", hand);
        Host.Run(5);
        s.SendMessage("OnTriggerExit", hand);
        Assert.True(a.IsPlaying("exit") && !s.GetComponent<AudioSource>().isPlaying);
        // The loop queued on enter never takes over: 25 frames after exit (0.6 s from enter), the
        // exit clip is still the one playing.
        Host.Run(25);
        Assert.True(a.IsPlaying("exit"));
    }

    [Fact]
    public void ColliderAnimation_CutsOneClipPerRowFromItsFrames()
    {
        var a = Anim(("full", 10));
        var c = Make<ColliderAnimation>();
        c.ObjecteAnimat = a.gameObject; c.AnimacioFull = a["full"].clip;
        // Rows are frame ranges of the full clip at 30 fps. The second row, 30 to 90, is 60 frames
        // or 2 s, and its clip is named "1", so names count from zero.
        c.nombreAnimacions = new[] { new Row { frameFinal = 30 }, new Row { frameInicial = 30, frameFinal = 90 } };
        Host.Frame();
        Assert.Equal(2f, a["1"].length, 4);
        Assert.True(a.Play("1"));
    }

    [Fact]
    public void ColliderSetTrigger_ClickOnThisObjectOnlySetsTriggerAndPlaysAudio()
    {
        With("cam", typeof(Camera)).tag = "MainCamera";
        var c = Make<ColliderSetTrigger>();
        c.gameObject.AddComponent<BoxCollider>();
        c.transform.position = new Vector3(0, 0, 5);
        // The block at z 3 sits between the camera and the object at z 5 on the centre ray. The
        // first press hits the block and must set no trigger.
        var block = Make<BoxCollider>("block").gameObject;
        block.transform.position = new Vector3(0, 0, 3);
        c.animatior = Make<Animator>("anim"); c.nomTrigger = "go"; c.audioSource = Audio(c.gameObject);
        void Click(bool held) { Host.Mouse(new Vector3(540, 960, 0), held); Host.Frame(); }
        Click(true);
        Assert.Empty(c.animatior.triggers);
        // Releasing before the next press makes the last call a fresh click, which now reaches the
        // object.
        block.SetActive(false);
        Click(false);
        Click(true);
        Assert.True(c.animatior.triggers.SequenceEqual(new[] { "go" }) && c.audioSource.isPlaying);
    }

    [Fact]
    public void IniciActivateAnimation_ChildCollidersOffDuringIntroThenLoopAndLoopedAudio()
    {
        var (a, s, c) = Take(typeof(IniciActivateAnimation));
        var col = With("child", typeof(BoxCollider)).GetComponent<Collider>();
        col.transform.parent = a.transform;
        AudioClip intro = new AudioClip(), loop = new AudioClip();
        c.hasAudioInici = c.hasAudioLoop = true; c.audioInici = intro; c.audioLoop = loop;
        var src = s.GetComponent<AudioSource>();
        Host.Frame();
        // The child collider stays off while the intro plays, and the intro audio is not looped.
        Assert.True(!col.enabled && a.IsPlaying("take") && src.clip == intro && src.isPlaying && !src.loop);
        Host.Run(21);
        Assert.True(col.enabled && a.IsPlaying("loop") && src.clip == loop && src.isPlaying && src.loop);
    }

    [Fact]
    public void InitGrem_CutsTakeIntoStepsPlaysPas1AndKeepsARCameraColliderOn()
    {
        var box = Make<BoxCollider>("ARCamera");
        // The take is 1000 frames at 30 fps. pas3 runs from frame 641 to the end: (1000 - 641) /
        // 30 ≈ 11.97 s.
        var a = Anim(("Take 001", 1000 / 30f));
        Make<InitGrem>().grem = a.gameObject;
        Host.Frame();
        Assert.True(a.IsPlaying("pas1"));
        Assert.Equal((1000 - 641) / 30f, a["pas3"].length, 4);
        // A disabled ARCamera collider is turned back on within one frame, not only at start.
        box.enabled = false;
        Host.Frame();
        Assert.True(box.enabled);
    }

    [Fact]
    public void LoadExternalAudio_PlaysTheDownloadedClip()
    {
        Serve("/c/glup.wav", "RIFF");
        var src = Make<AudioSource>("o");
        var c = Make<LoadExternalAudio>();
        c.Objecte = src.gameObject; c.URL = "http://example.com/c/glup.wav";
        Host.Run(2);
        Assert.True(src.clip?.name == "glup.wav" && src.isPlaying);
    }

    [Fact]
    public void LoadExternalTexture_PutsTheDownloadedImageOnThisRendererOnly()
    {
        File.WriteAllBytes(server + "/t.png", new Texture2D(4, 2).EncodeToPNG());
        var shared = new Material();
        var r = Make<MeshRenderer>("o");
        // Both renderers share one material. Loading must give this renderer its own material and
        // leave the shared one without a texture.
        r.sharedMaterial = Make<MeshRenderer>("other").sharedMaterial = shared;
        var c = Make<LoadExternalTexture>();
        c.Objecte = r.gameObject; c.URL = "http://example.com/t.png";
        Host.Run(2);
        Texture t = r.sharedMaterial.mainTexture;
        Assert.True(t.width == 4 && t.height == 2 && shared.mainTexture == null);
    }

    // Particle "p" (inactive, with an inactive child) at frame 1.5 s (or another) of the playing clip.
    static Transform Particle(Type t, string clip, float frame = 1.5f)
    {
        var a = Anim(("a", 3));
        // Clip "l" covers frames 0 to 60 and loops, so at 30 fps one cycle is 2 s.
        a.AddClip(new AnimationClip(), "l", 0, 60, true);
        var p = With("p");
        With("spark").transform.parent = p.transform;
        // The particle and its child both start inactive, so the tests can tell that the spawned
        // copy activates both.
        p.transform.GetChild(0).gameObject.SetActive(false);
        p.SetActive(false);
        var s = With("s", t);
        s.transform.position = new Vector3(1, 2, 3);
        dynamic c = s.GetComponent(t);
        c.ObjecteAnimat = a.gameObject; c.Animacio = a[clip].clip; c.Frame = frame; c.particle = p;
        if (clip == "l") c.isLoop = true;
        a.Play(clip);
        return s.transform;
    }

    [Fact]
    public void ParticleOnAnimationFrame_SpawnsParticleOnceWhenTheClipPassesFrame()
    {
        var s = Particle(typeof(ParticleOnAnimationFrame), "a");
        // 74 frames is 1.48 s, just before the 1.5 s frame. 50 more frames reach 2.48 s, and only
        // one copy may exist.
        Host.Run(74);
        Assert.Equal(0, s.childCount);
        Host.Run(50);
        Transform p = s.GetChild(0);
        Assert.Equal(1, s.childCount);
        Assert.True(p.gameObject.activeInHierarchy && p.GetChild(0).gameObject.activeInHierarchy);
        // The copy is parented under the script's object and placed at its position.
        Assert.True(p.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void ParticleOnAnimationFrameImproved_LoopSpawnsOncePerCycle()
    {
        var s = Particle(typeof(ParticleOnAnimationFrameImproved), "l");
        Host.Run(200); // 2 s cycles: spawns at 1.5 and 3.5
        Assert.Equal(2, s.childCount);
        Assert.True(s.GetChild(1).GetChild(0).gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData(typeof(ParticleOnAnimationFrame), "a")]
    [InlineData(typeof(ParticleOnAnimationFrameImproved), "a")]
    [InlineData(typeof(ParticleOnAnimationFrameImproved), "l")]
    public void Particle_FrameUnderOneSecondSpawnsOnce(Type t, string clip)
    {
        var s = Particle(t, clip, .5f);
        // 45 frames is 0.9 s. A frame below 1 s must still spawn exactly once.
        Host.Run(45);
        Assert.Equal(1, s.childCount);
    }

    [Fact]
    public void PlayAnimationCustom_ClickPlaysAndSpeedMinusOneRunsBackFromTheEnd()
    {
        var a = Anim(("a", 1));
        var c = Make<PlayAnimationCustom>();
        c.Target = a; c.animationName = "a"; c.speed = -1;
        Host.Frame();
        c.SendMessage("OnClick");
        Host.Frame();
        // With speed -1 the clip starts from its 1 s end, so one 0.02 s frame later its time is
        // 0.98.
        Assert.True(a.IsPlaying("a") && Math.Abs(a["a"].time - .98f) < 1e-4);
    }

    static (AudioSource, Action<float>) Collide()
    {
        var s = With("s", typeof(AudioSource), typeof(PlaySoundOnCollide));
        // The ranges are soft 0 to 5 and hard 10 to 20. An unset minMagnitude is 0.
        s.GetComponent<PlaySoundOnCollide>().AudioMagnitude = new[]
        {
            new mMagnitude { maxMagnitude = 5, clip = new AudioClip { name = "soft" } },
            new mMagnitude { minMagnitude = 10, maxMagnitude = 20, clip = new AudioClip { name = "hard" } },
        };
        Host.Frame();
        // Each call sends a collision whose vector along y has length m.
        return (s.GetComponent<AudioSource>(), m => s.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, m, 0))));
    }

    [Fact]
    public void PlaySoundOnCollide_PlaysTheClipOfTheImpactRange()
    {
        var (src, hit) = Collide();
        hit(12);
        Assert.True(src.isPlaying && src.clip.name == "hard");
    }

    [Fact]
    public void PlaySoundOnCollide_NoRangeMatchedPlaysNothingAndBoundsAreInclusive()
    {
        var (src, hit) = Collide();
        // 7 falls in the gap between the ranges. 5 sits on the soft range's upper bound.
        hit(7);
        Assert.False(src.isPlaying);
        hit(5);
        Assert.True(src.isPlaying && src.clip.name == "soft");
    }

    [Fact]
    public void PlaySoundOnTrigger_EnterPlaysTheSound()
    {
        var src = Audio(With("s", typeof(PlaySoundOnTrigger)));
        Host.Frame();
        src.SendMessage("OnTriggerEnter", hand);
        Assert.True(src.isPlaying);
    }

    [Fact]
    public void RotateParent_RotatesParentWhileChildKeepsItsWorldPose()
    {
        var parent = With("parent").transform;
        parent.position = new Vector3(1, 0, 0);
        var s = Make<RotateParent>();
        s.transform.parent = parent;
        // The child's world position is (1, 0, 2) both before and after the parent turns 90° about
        // y.
        s.transform.localPosition = new Vector3(0, 0, 2);
        s.y = 90;
        Host.Frame();
        Assert.Equal(90, parent.eulerAngles.y, 3);
        Assert.True(s.transform.parent == parent && s.transform.position == new Vector3(1, 0, 2) && s.transform.forward == Vector3.forward);
    }

    [Fact]
    public void ShakeActivateAnimation_ShakePlaysTakeAndAudioThenLoop()
    {
        var (a, s, c) = Take(typeof(ShakeActivateAnimation));
        c.hasAudio = true;
        Host.Frame();
        Shake();
        Assert.True(a.IsPlaying("take") && s.GetComponent<AudioSource>().isPlaying);
        Host.Run(21);
        Assert.True(a.IsPlaying("loop"));
    }

    [Fact]
    public void ShakeActivateAnimation_ShakeIgnoredUntilTheTakeHasPlayed()
    {
        var (a, _, _) = Take(typeof(ShakeActivateAnimation));
        Host.Frame();
        Shake();
        // 9 frames is 0.18 s, inside the 0.4 s take.
        Host.Run(9);
        Shake(); // would queue a second loop start at 0.6 s
        Host.Run(21);
        // By 0.6 s the take and the single 0.1 s loop after it have both ended.
        Assert.False(a.isPlaying);
        Shake();
        Assert.True(a.IsPlaying("take"));
    }

    [Fact]
    public void ShakeActivateObject_ShowsObjectAfterDelayForDuration()
    {
        var o = With("o");
        o.SetActive(false);
        var c = Make<ShakeActivateObject>();
        c.Objecte = o; c.delay = .1f; c.duration = .2f;
        Host.Frame();
        Shake();
        Assert.False(o.activeSelf);
        // 6 frames (0.12 s) pass the 0.1 s delay. 11 more reach 0.34 s, past delay plus duration
        // (0.3 s).
        Host.Run(6);
        Assert.True(o.activeSelf);
        Host.Run(11);
        Assert.False(o.activeSelf);
    }

    [Fact]
    public void ShakeTexture_HintBlinksThenHidesAfterDuracio()
    {
        var c = Make<ShakeTexture>();
        c.textura = new Texture2D(1, 1) { name = "shake" }; c.duracio = 1;
        Host.Frame();
        Assert.Contains("DrawTexture shake (0,1280,320,640)", Host.Drawn);
        Host.Run(6);
        Assert.Contains("DrawTexture shake (10,1280,320,640)", Host.Drawn);
        // Twelve frames cover only 0.24 s, so the test sleeps 1.1 s of real time to get past
        // duracio of 1 s.
        System.Threading.Thread.Sleep(1100);
        Host.Run(6);
        Assert.DoesNotContain(Host.Drawn, d => d.StartsWith("DrawTexture"));
    }

    static Shoot Shooter()
    {
        var c = Make<Shoot>();
        c.transform.rotation = Quaternion.Euler(0, 90, 0);
        c.ballPrefab = With("ball", typeof(Rigidbody), typeof(BoxCollider));
        c.ignoringObjects = new[] { With("wall", typeof(BoxCollider)) };
        Host.Frame();
        return c;
    }

    // Holds the button for some frames, releases, and gives the ball thrown.
    static GameObject Throw(int frames)
    {
        Host.Mouse(new Vector3(540, 90, 0), true);
        Host.Run(frames);
        Host.Mouse(Vector3.zero, false);
        Host.Frame();
        return GameObject.Find("ball(Clone)");
    }

    static Vector3 V(GameObject ball) => ball.GetComponent<Rigidbody>().velocity;

    [Fact]
    public void Shoot_HoldingTheButtonChargesTheThrowAlongTheShooter()
    {
        Shooter();
        Assert.True(V(Throw(26)) == new Vector3(26, 8, 0)); // (0, 3+10*0.5, 20+12*0.5) turned by 90°
    }

    [Fact]
    public void Shoot_NextThrowReplacesTheBallAndStartsFromBaseSpeed()
    {
        Shooter();
        var first = Throw(26);
        var next = Throw(1);
        // A one-frame hold gives the base speed (0, 3, 20), which turns to (20, 3, 0). The first
        // ball no longer exists once the next one is thrown.
        Assert.True(first == null && V(next) == new Vector3(20, 3, 0));
    }

    [Fact]
    public void StarsRatingControl_FillsOneStarPerPointCappedAtFive()
    {
        var c = Make<StarsRatingControl>();
        c.Stars = Enumerable.Range(0, 5).Select(i => With("star", typeof(MeshRenderer))).ToArray();
        c.FillTexture = new Material(); c.EmptyTexture = new Material();
        int Filled() => c.Stars.Count(st => st.GetComponent<MeshRenderer>().sharedMaterial == c.FillTexture);
        c.SetRating(3);
        // A rating of 3 fills stars 0 to 2 and leaves star 3 empty. 9 is capped at all 5, and 0
        // clears them.
        Assert.True(Filled() == 3 && c.Stars[3].GetComponent<MeshRenderer>().sharedMaterial == c.EmptyTexture);
        c.SetRating(9);
        Assert.Equal(5, Filled());
        c.SetRating(0);
        Assert.Equal(0, Filled());
    }

    [Fact]
    public void TriggerTextura_EnterShowsStatic5WithTextureAndSoundExitHidesAfterTemps()
    {
        // The script finds its mesh by the name "static5" and hides it at start.
        var mesh = Make<MeshRenderer>("static5");
        var src = Make<AudioSource>();
        var c = src.gameObject.AddComponent<TriggerTextura>();
        c.textura = new Texture2D(1, 1); c.clipAudio = new AudioClip(); c.temps = .1f;
        Host.Frame();
        Assert.False(mesh.enabled);
        c.SendMessage("OnTriggerEnter", hand);
        Assert.True(mesh.enabled && mesh.sharedMaterial.mainTexture == c.textura && src.isPlaying);
        c.SendMessage("OnTriggerExit", hand);
        // Entering again 0.04 s after exit must cancel the pending hide. At 0.16 s total, past
        // temps of 0.1 s, the mesh is still shown.
        Host.Run(2);
        c.SendMessage("OnTriggerEnter", hand);
        Host.Run(6);
        Assert.True(mesh.enabled);
        c.SendMessage("OnTriggerExit", hand);
        // With no re-entry, 0.12 s after exit passes temps and the mesh is hidden.
        Host.Run(6);
        Assert.False(mesh.enabled);
    }

    [Fact]
    public void FonsSplash_DrawsSplashOverTheWholeScreen()
    {
        With("s", typeof(FonsSplash));
        Host.Frame();
        Assert.Contains("DrawTexture SPLASH (0,0,1080,1920)", Host.Drawn);
    }
}
