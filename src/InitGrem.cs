/*
 * Splits one imported animation into named clips and plays the first. Every frame it also
 * re-enables the BoxCollider on the object named "ARCamera", which the tracking handler turns off
 * when a target is found.
 */
using UnityEngine;

public class InitGrem : MonoBehaviour {

    AnimationClip fullAnim;
    public GameObject grem;
    GameObject c;

    void Start () {

        c = GameObject.Find("ARCamera");

	    // Splits "Take 001" into four frame ranges.
	    fullAnim = grem.GetComponent<Animation>()["Take 001"].clip;

        // The frame ranges are contiguous and do not overlap, so each frame of the take belongs to
        // exactly one clip.
        grem.GetComponent<Animation>().AddClip(fullAnim, "pas1", 0, 138, false);
        grem.GetComponent<Animation>().AddClip(fullAnim, "pas2a", 139, 172, false);
        grem.GetComponent<Animation>().AddClip(fullAnim, "pas2b", 173, 640, false);
        grem.GetComponent<Animation>().AddClip(fullAnim, "pas3", 641, 1000, false);

        grem.GetComponent<Animation>().Play("pas1");
	
	}
	
	void Update () {
        // If no "ARCamera" object exists, c is null and this throws on every frame.
        c.GetComponent<BoxCollider>().enabled = true;
	}
}
