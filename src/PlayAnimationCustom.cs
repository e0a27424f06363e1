/*
 * On click, sets the named clip's speed and plays it; a negative speed starts from the clip's end
 * so it runs backward.
 */
using UnityEngine;

public class PlayAnimationCustom : MonoBehaviour {

	public Animation Target;
	public string animationName;
	public float speed = 1.0f;

	void OnClick(){

		Target [animationName].speed = speed;
	
		if(speed < 0) {
			Target [animationName].time = Target [animationName].length;
		}

		Target.Play (animationName);
	}
}
