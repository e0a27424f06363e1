// The app's scene, made in code: the objects and components that the scripts find by name or type, as Unity's scene holds them.
using System;
using UnityEngine;
using Vuforia;

public static class Scene
{
    // The UI root's children that ViewController takes by name; these start hidden.
    static readonly string[] hidden = { "panel_info", "panel_share", "panel_share_video", "panel_udt", "vAR_update",
        "vAR_panel_tutorial_creator", "vAR_marc_udt", "vAR_close", "vAR_retorn", "vAR_gota_video", "DownloadParticle", "DownloadLabel" };
    static readonly string[] shown = { "panel_first", "panel_AR", "vAR_conjunt", "vAR_edit_change_list", "vAR_edit_micro_rec",
        "vAR_edit_micro_replay", "vAR_edit_play_pause", "vAR_edit_put_face", "vAR_edit_select_text", "vAR_flash", "vAR_focus",
        "vAR_foto", "vAR_gota", "vAR_info", "vAR_panel_tutorial_close", "vAR_scan", "vAR_switch", "vAR_tap_info",
        "vAR_udt_close", "vAR_video", "vInfo_Back", "vShareVideo_close", "vShareVideo_foto", "vShare_close", "vShare_foto",
        "vShare_pas_inicial", "vShare_facebook", "vUdt_back", "vUpdate_label", "vUpdate_percent", "vUpdate_splash" };

    public static void Build()
    {
        GameObject ar = Make("ARCamera", null, typeof(Camera), typeof(AudioSource), typeof(BoxCollider), typeof(MenuAplicacio),
            typeof(MenuShare), typeof(QRreader), typeof(DragBehaviour), typeof(ResizeBehaviour), typeof(AddCameraShaderTimed),
            typeof(VuforiaBehaviour), typeof(TrackerEventHandler));
        ar.tag = "MainCamera";
        ar.GetComponent<QRreader>().enabled = ar.GetComponent<DragBehaviour>().enabled = ar.GetComponent<ResizeBehaviour>().enabled = false;
        Make("static20", ar, typeof(DefaultTrackableEventHandlerBundleEstatic));
        Make("static5", ar, typeof(MeshRenderer));
        Make("texture", ar, typeof(MeshRenderer));
        Make("Camera", ar, typeof(ShaderManager));
        Make("CameraGyro", null, typeof(Camera), typeof(GyroController)).GetComponent<Camera>().enabled = false;
        Make("UserDefinedTargetBuilder", null, typeof(UserDefinedTargetBuildingBehaviour), typeof(UserDefinedTargetEventHandler));
        Make("Directional light", null, typeof(Light));
        GameObject cloudTarget = Make("CloudRecoTarget", null, typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandlerBundleLocal));
        Make("CloudRecognition", null, typeof(CloudRecoBehaviour), typeof(SimpleCloudRecoEventHandler))
            .GetComponent<SimpleCloudRecoEventHandler>().ImageTargetTemplate = cloudTarget.GetComponent<ImageTargetBehaviour>();

        GameObject ui = Make("UI Root", null, typeof(ViewController));
        foreach (string name in shown) Make(name, ui);
        foreach (string name in hidden) Make(name, ui).SetActive(false);
        Add<UILabel>(ui, "vUpdate_label", "vUpdate_percent", "DownloadLabel");
        Add<UISprite>(ui, "vUpdate_splash");
        Add<UITexture>(ui, "vShare_foto", "vShareVideo_foto");
        Add<OpenARMenu>(ui, "vInfo_Back", "vShare_close", "vShareVideo_close");
        Add<ShareFacebook>(ui, "vShare_facebook");
        Add<StartStopRecordVideo>(ui, "vAR_video");
        Add<ChangeListAddElement>(ui, "vAR_edit_change_list");
        Add<ScanBar>(ui, "vAR_scan");
        Make("bar", ui.transform.Find("vAR_scan").gameObject);
        Make("icon", ui.transform.Find("vAR_foto").gameObject, typeof(UISprite), typeof(UILabel));
        Clip(ui, "vShare_foto", "resize2");
        Clip(ui, "vAR_focus", "focus");
        Clip(ui, "vAR_tap_info", "tap_info");
        Closes(ui, "vAR_panel_tutorial_close", "vAR_panel_tutorial_creator");
        Closes(ui, "vUdt_back", "panel_udt");
        Closes(ui, "vAR_udt_close", "vAR_marc_udt");

        MenuAplicacio menu = ar.GetComponent<MenuAplicacio>();
        menu.DownloadParticle = ui.transform.Find("DownloadParticle").gameObject;
        menu.DownloadLabel = ui.transform.Find("DownloadLabel").GetComponent<UILabel>();
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static void Add<T>(GameObject ui, params string[] names) where T : Component
    {
        foreach (string name in names) ui.transform.Find(name).gameObject.AddComponent<T>();
    }

    static void Clip(GameObject ui, string name, string clipName)
    {
        var clip = new AnimationClip { name = clipName, length = 0.5f };
        Animation animation = ui.transform.Find(name).gameObject.AddComponent<Animation>();
        animation.clip = clip;
        animation.AddClip(clip, clipName);
    }

    static void Closes(GameObject ui, string button, string panel)
    {
        var activate = ui.transform.Find(button).gameObject.AddComponent<UIButtonActivate>();
        activate.target = ui.transform.Find(panel).gameObject;
        activate.state = false;
    }
}
