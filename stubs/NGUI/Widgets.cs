// Stand-in for the NGUI widgets and UICamera (plain, for running the scripts off-device).
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UICamera : MonoBehaviour
{
    // The UI object under the pointer (host-set; null over no UI).
    public static GameObject hoveredObject;
}

// NGUI's button that sets its target active or inactive when clicked (the scene wires close buttons with it).
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick() { target.SetActive(state); }
}
