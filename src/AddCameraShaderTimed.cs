using System.Collections;
using UnityEngine;

public class AddCameraShaderTimed : MonoBehaviour {

	public Material shader = new Material();
	public float time = 1f;

	public void AddShader () {
		MenuAplicacio.shaderManager.shader = shader;
		StartCoroutine(RemoveShader());
	}

	IEnumerator RemoveShader () {
		yield return new WaitForSeconds(time);
		MenuAplicacio.shaderManager.deleteShader();
	}
}
