/*
 * Each GUI pass loads the "SPLASH" texture from Resources and draws it stretched over the whole
 * screen.
 */
using UnityEngine;

public class FonsSplash : MonoBehaviour {

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("SPLASH") as Texture2D);
    }
}
