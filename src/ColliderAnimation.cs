/*
 * At Start, cuts one long clip into sub-clips on ObjecteAnimat's Animation, one per row, using
 * each row's frame range and its array index as the name.
 */
using UnityEngine;
using System;

[Serializable]
public class Row{
	public int frameInicial;
	public int frameFinal;
	public AudioClip audio;
	public Collider collider;
}

public class ColliderAnimation : MonoBehaviour {
	
	public GameObject ObjecteAnimat;
	public AnimationClip AnimacioFull;
	public int FrameRateAnimacio;
	public Row[] nombreAnimacions;
	
	// Use this for initialization
	void Start () {
		for(int i=0;i<=nombreAnimacions.Length-1;i++){
			// Names come out as "0", "1" and so on, matching the array order.
			ObjecteAnimat.GetComponent<Animation>().AddClip(AnimacioFull,string.Empty+i,nombreAnimacions[i].frameInicial,nombreAnimacions[i].frameFinal,false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
