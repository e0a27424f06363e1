using UnityEngine;

public class ShaderManager : MonoBehaviour {

	public Material shader;

	public void deleteShader () {
		shader = null;
	}
}
