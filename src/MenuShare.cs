/*
 * Drives the sharing side of an AR view. TakeScreenshot and TakeVideo fill a share panel, either
 * with a screen capture kept in the static foto and saved as a PNG, or with a video thumbnail;
 * they then turn off AR and close the current, static and cloud image targets found in Start.
 * OnGUI runs on every GUI event and switches the AR edit controls, photo, video and gota objects
 * on or off from the tracking flags and MenuAplicacio's editor fields. SaveScreenShot draws foto
 * over the whole screen for half a second while ScreenshotManager saves it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MenuShare : MonoBehaviour
{
    /// <summary>
    /// Set to true by SaveScreenShot and set back to false by MostrarFullScreen 0.5 s later; while
    /// it is true, OnGUI draws foto over the screen.
    /// </summary>
    bool fullScreenShot;
    /// <summary>
    /// Latest capture, shared by every instance; TakeScreenshot destroys the old texture before
    /// storing a new one, so repeated captures keep only one alive.
    /// </summary>
    public static Texture2D foto;
    public float _fontSize;
    bool init = false;
    bool wentPausePerm = false;
    int AndroidPerm = -1;

    /// <summary>
    /// Both handlers are looked up in Start, and every teardown path calls Tancar on them, so those
    /// paths depend on Start having run.
    /// </summary>
    Vuforia.DefaultTrackableEventHandlerBundleEstatic ImageTargetEstatic;
    Vuforia.DefaultTrackableEventHandlerBundleLocal ImageTargetCloud;

    /// <summary>
    /// Reused buffer for vAR_foto's sprites, refilled each time OnGUI shows or hides them.
    /// </summary>
    private UISprite[] SpriteComponents;
    void Start()
    {
        // Integer division runs before the conversion to float, so a 1080-pixel-wide screen gives
        // 38, not 38.57.
        _fontSize = Screen.width / 28;

        // GameObject.Find sees only active objects, so "static20" and "CloudRecoTarget" must be
        // active when Start runs, or .transform throws.
        ImageTargetEstatic = GameObject.Find("static20").transform.GetComponent<Vuforia.DefaultTrackableEventHandlerBundleEstatic>();
        ImageTargetCloud = GameObject.Find("CloudRecoTarget").transform.GetComponent<Vuforia.DefaultTrackableEventHandlerBundleLocal>();

    }
    /// <summary>
    /// The gota video object is switched on before the frame ends so that it appears in the
    /// captured pixels, and off again straight after.
    /// </summary>
    public IEnumerator TakeScreenshot()
    {
        ViewController.vAR_gota_video.SetActive(true);

        // ReadPixels reads the rendered back buffer, so it has to wait until rendering of this
        // frame is finished.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // Screen-sized, with no alpha and no mipmaps; the size is taken at capture time.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        // Apply uploads the pixels so the texture can be drawn by the share panel and by
        // GUI.DrawTexture.
        tex.Apply();

        if (foto != null)
        {
            Destroy(foto);
        }
        foto = tex;

        ViewController.vAR_gota_video.SetActive(false);

        ViewController.HideScreenshot(true, false);

        ViewController.panel_share.SetActive(true);
        ViewController.vShare_foto.mainTexture = foto;

        // The PNG always goes to the same file name in persistentDataPath, so each capture
        // overwrites the one before.
        byte[] screenshot = foto.EncodeToPNG();
        string path = Path.Combine(Application.persistentDataPath, "zenmenix.png");
        File.WriteAllBytes(path, screenshot);

        // AR is switched off and the targets are closed only after the panel has its texture.
        ViewController.EnableAR(false);
        
        MenuAplicacio.ImageTargetActual.Tancar();
        ImageTargetEstatic.Tancar();
        ImageTargetCloud.Tancar();
    }


    /// <summary>
    /// Hands the recorded video's thumbnail to the video share panel, then does the same teardown
    /// as TakeScreenshot.
    /// </summary>
    public void TakeVideo()
    {
        ViewController.panel_share_video.SetActive(true);

        MenuAplicacio.ImageTargetActual.Tancar();
        ImageTargetEstatic.Tancar();
        ImageTargetCloud.Tancar();

        ViewController.vShareVideo_foto.mainTexture = Capture.videoThumb;
        // The static thumbnail is cleared once the panel holds it, so that from here only the
        // panel refers to it.
        Capture.videoThumb = null;

        ViewController.EnableAR(false);
    }

    /// <summary>
    /// Does the same teardown as the share paths half a second later, without opening any panel.
    /// </summary>
    public IEnumerator MostrarBotons()
    {
        yield return new WaitForSeconds(0.5f);
        ViewController.EnableAR(false);

        MenuAplicacio.ImageTargetActual.Tancar();
        ImageTargetEstatic.Tancar();
        ImageTargetCloud.Tancar();
    }

    /// <summary>
    /// Ends the full-screen overlay started by SaveScreenShot.
    /// </summary>
    IEnumerator MostrarFullScreen()
    {
        yield return new WaitForSeconds(0.5f);
        fullScreenShot = false;
    }

    /// <summary>
    /// Starts the overlay and the album save together, then sends OnClick to the close button as if
    /// it had been pressed. SendMessage with its default option reports an error if no component
    /// there has OnClick.
    /// </summary>
    public void SaveScreenShot()
    {
        fullScreenShot = true;
        StartCoroutine(MostrarFullScreen());
        StartCoroutine(ScreenshotManager.Save("ZenmeNix_", "ZenmeNix Album"));

        ViewController.vShare_close.SendMessage("OnClick");
    }

    /// <summary>
    /// Logs a non-null error; the result is ignored.
    /// </summary>
    private void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
    }

    /// <summary>
    /// True when any of the three handler types reports a tracked target, through their static
    /// onTrack flags.
    /// </summary>
    bool CheckOnTrack()
    {
        return Vuforia.DefaultTrackableEventHandlerBundle.onTrack || Vuforia.DefaultTrackableEventHandlerBundleLocal.onTrack || Vuforia.DefaultTrackableEventHandlerBundleEstatic.onTrack;
    }

    /// <summary>
    /// Any pause or resume event clears wentPausePerm if it is set; the pause value itself is not
    /// read.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (wentPausePerm)
        {
            wentPausePerm = false;
        }
    }

    /// <summary>
    /// Stops the object tracker and cloud recognition, raises SwitchCamera, then starts both again
    /// and enables MenuAplicacio again.
    /// </summary>
    IEnumerator backToCamera()
    {
        yield return new WaitForSeconds(0.5f);
        Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Stop();
        Vuforia.SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;

        MenuAplicacio.SwitchCamera = true;


        Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Start();
        Vuforia.SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = true;

        GetComponent<MenuAplicacio>().enabled = true;
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event, so each toggle checks
    /// activeInHierarchy first, and repeated calls leave the state unchanged.
    /// </summary>
    void OnGUI()
    {
        // Edit controls appear only while a target is tracked, no download is running and
        // MenuAplicacio.go exists; otherwise everything is hidden and only gota is shown.
        if (CheckOnTrack() && !MenuAplicacio.onDownload && MenuAplicacio.go != null)
        {
            // When a face is not being placed, each edit button is shown only if its matching
            // editor component exists.
            if (!MenuAplicacio.putFace)
            {
                if (MenuAplicacio.editputface != null)
                {
                    if (ViewController.vAR_edit_put_face.activeInHierarchy == false)
                    {
                        ViewController.vAR_edit_put_face.SetActive(true);
                    }
                }

                if (MenuAplicacio.editplaypause != null)
                {
                    if (ViewController.vAR_edit_play_pause.activeInHierarchy == false)
                    {
                        ViewController.vAR_edit_play_pause.SetActive(true);
                    }
                }

                if (MenuAplicacio.editmicrorec != null)
                {
                    if (ViewController.vAR_edit_micro_rec.activeInHierarchy == false)
                    {
                        // The record button stays hidden until a microphone is connected.
                        if (MenuAplicacio.editmicrorec.micConnected == true)
                        {
                            ViewController.vAR_edit_micro_rec.SetActive(true);
                        }
                    }

                    // After a recording exists, replay is offered only while the default
                    // microphone (null device) is not recording.
                    if (MenuAplicacio.editmicrorec.recorded == true)
                    {
                        if (Microphone.IsRecording(null))
                        {
                            ViewController.vAR_edit_micro_replay.SetActive(false);
                        }
                        else
                        {
                            ViewController.vAR_edit_micro_replay.SetActive(true);
                        }
                    }
                }

                if (MenuAplicacio.editselecttext != null)
                {
                    if (ViewController.vAR_edit_select_text.activeInHierarchy == false)
                    {
                        ViewController.vAR_edit_select_text.SetActive(true);
                    }
                }

                if (MenuAplicacio.editchangelist != null)
                {
                    if (ViewController.vAR_edit_change_list.activeInHierarchy == false)
                    {
                        ViewController.vAR_edit_change_list.SetActive(true);
                    }
                }

                // If vAR_foto is inactive the || stops early, so indexing [0] is reached only
                // while it is active, where a disabled first sprite means the group was hidden.
                if (ViewController.vAR_foto.activeInHierarchy == false || ViewController.vAR_foto.GetComponentsInChildren<UISprite>()[0].enabled == false)
                {
                    ViewController.vAR_foto.SetActive(true);

                    // The face-placing branch hides vAR_foto by disabling its sprites and labels,
                    // not by deactivating it, so they are switched back on here, also while it is
                    // still active.
                    SpriteComponents = ViewController.vAR_foto.GetComponentsInChildren<UISprite>();

                    foreach (UISprite component in SpriteComponents)
                    {
                        component.enabled = true;
                    }
                    UILabel[] LabelComponents = ViewController.vAR_foto.GetComponentsInChildren<UILabel>();

                    foreach (UILabel component in LabelComponents)
                    {
                        component.enabled = true;
                    }
                }

                // While recording mode is on, the video button is hidden during microphone
                // recording and shown otherwise.
                if (MenuAplicacio.isRecord)
                {
                    if (MenuAplicacio.editmicrorec != null && Microphone.IsRecording(null))
                    {
                        if (ViewController.vAR_video.activeInHierarchy == true)
                        {
                            ViewController.vAR_video.SetActive(false);
                        }
                    }
                    else
                    {
                        if (ViewController.vAR_video.activeInHierarchy == false)
                        {
                            ViewController.vAR_video.SetActive(true);
                        }
                    }
                }

            }
            else
            {
                if (ViewController.vAR_edit_put_face.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_put_face.SetActive(false);
                }

                if (ViewController.vAR_edit_play_pause.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_play_pause.SetActive(false);
                }

                if (ViewController.vAR_edit_micro_rec.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_micro_rec.SetActive(false);
                }

                if (ViewController.vAR_edit_micro_replay.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_micro_replay.SetActive(false);
                }

                if (ViewController.vAR_edit_select_text.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_select_text.SetActive(false);
                }

                if (ViewController.vAR_edit_change_list.activeInHierarchy == true)
                {
                    ViewController.vAR_edit_change_list.SetActive(false);
                }

                // Only the first sprite is checked, as a flag for the whole group. An inactive
                // vAR_foto is already hidden and returns no sprites, so it is left as it is.
                if (ViewController.vAR_foto.activeInHierarchy && ViewController.vAR_foto.GetComponentsInChildren<UISprite>()[0].enabled)
                {
                    SpriteComponents = ViewController.vAR_foto.GetComponentsInChildren<UISprite>();

                    foreach (UISprite component in SpriteComponents)
                    {
                        component.enabled = false;
                    }

                    UILabel[] LabelComponents = ViewController.vAR_foto.GetComponentsInChildren<UILabel>();

                    foreach (UILabel component in LabelComponents)
                    {
                        component.enabled = false;
                    }
                }

                if (ViewController.vAR_video.activeInHierarchy == true)
                {
                    ViewController.vAR_video.SetActive(false);
                }
            }

            // The gota object is hidden whenever the edit controls are in play.
            if (ViewController.vAR_gota.activeInHierarchy == true)
            {
                ViewController.vAR_gota.SetActive(false);
            }
        }
        else
        {
            if (ViewController.vAR_edit_put_face.activeInHierarchy == true)
            {
                ViewController.vAR_edit_put_face.SetActive(false);
            }

            if (ViewController.vAR_edit_play_pause.activeInHierarchy == true)
            {
                ViewController.vAR_edit_play_pause.SetActive(false);
            }

            if (ViewController.vAR_edit_micro_rec.activeInHierarchy == true)
            {
                ViewController.vAR_edit_micro_rec.SetActive(false);
            }

            if (ViewController.vAR_edit_micro_replay.activeInHierarchy == true)
            {
                ViewController.vAR_edit_micro_replay.SetActive(false);
            }

            if (ViewController.vAR_edit_select_text.activeInHierarchy == true)
            {
                ViewController.vAR_edit_select_text.SetActive(false);
            }

            if (ViewController.vAR_edit_change_list.activeInHierarchy == true)
            {
                ViewController.vAR_edit_change_list.SetActive(false);
            }

            if (ViewController.vAR_foto.activeInHierarchy == true)
            {
                ViewController.vAR_foto.SetActive(false);
            }

            if (ViewController.vAR_video.activeInHierarchy == true)
            {
                ViewController.vAR_video.SetActive(false);
            }

            if (ViewController.vAR_gota.activeInHierarchy == false)
            {
                ViewController.vAR_gota.SetActive(true);
            }
        }

        // vAR_conjunt is hidden while the tutorial creator or either share panel is open;
        // SetActive is called on every event, whichever branch runs.
        if (ViewController.vAR_panel_tutorial_creator.activeInHierarchy == true || ViewController.panel_share.activeInHierarchy == true || ViewController.panel_share_video.activeInHierarchy == true)
        {
            ViewController.vAR_conjunt.SetActive(false);
        }
        else
        {
            ViewController.vAR_conjunt.SetActive(true);
        }

        // Draws foto stretched over the whole screen for the 0.5 s that SaveScreenShot holds the
        // flag set.
        if (fullScreenShot)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), foto);
        }

    }
}
