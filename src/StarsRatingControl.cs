/*
 * Shows a rating by giving every star the empty material, then giving the first rating stars the
 * fill material. Ratings above 5 are capped at 5.
 */
using UnityEngine;

public class StarsRatingControl : MonoBehaviour {

	public GameObject[] Stars;
	public Material FillTexture;
	public Material EmptyTexture;
	private int mRating = 0;

	public void SetRating(int rating){
		mRating = rating;
		if (mRating > 5) mRating = 5;
		for(int i = 0; i<Stars.Length; i++){
			GameObject go = Stars[i];
			go.GetComponent<MeshRenderer>().material = EmptyTexture;
		}

		for (int i = 0; i< mRating; i++){
			GameObject go = Stars[i];
			go.GetComponent<MeshRenderer>().material = FillTexture;
		}
	}

}
