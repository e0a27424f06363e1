using System.Reflection;
using UnityEngine;

public class ViewController : MonoBehaviour {

	public static GameObject panel_first, panel_info, panel_share, panel_share_video, panel_udt, panel_AR;
	public static GameObject vAR_close, vAR_conjunt, vAR_edit_change_list, vAR_edit_micro_rec, vAR_edit_micro_replay,
		vAR_edit_play_pause, vAR_edit_put_face, vAR_edit_select_text, vAR_flash, vAR_foto, vAR_gota, vAR_gota_video,
		vAR_info, vAR_marc_udt, vAR_panel_tutorial_close, vAR_panel_tutorial_creator, vAR_retorn, vAR_switch,
		vAR_tap_info, vAR_udt_close, vAR_update, vAR_video;
	public static GameObject vInfo_Back, vShare_close, vShare_pas_inicial, vShareVideo_close, vUdt_back;
	public static UILabel vUpdate_label, vUpdate_percent;
	public static UISprite vUpdate_splash;
	public static UITexture vShare_foto, vShareVideo_foto;
	public static Animation vAR_focus;
	public static ScanBar vAR_scan;
	public static string ip;

	void Awake () {
		foreach (FieldInfo f in typeof(ViewController).GetFields(BindingFlags.Public | BindingFlags.Static)) {
			if (f.FieldType == typeof(string)) continue;
			Transform t = transform.Find(f.Name);
			f.SetValue(null, f.FieldType == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(f.FieldType));
		}
	}

	public static void EnableButtonsAR (bool b) {
		vAR_info.SetActive(b);
		vAR_switch.SetActive(b && MenuAplicacio.frontalCamera);
		vAR_flash.SetActive(b && MenuAplicacio.hasFlash);
	}

	public static void EnableAR (bool b) {
		panel_AR.SetActive(b);
		if (b) {
			panel_info.SetActive(false);
			panel_share.SetActive(false);
			panel_share_video.SetActive(false);
		}
	}

	public static void CloseUpdating () {
		vUpdate_label.gameObject.SetActive(false);
		vUpdate_percent.gameObject.SetActive(false);
		vUpdate_splash.gameObject.SetActive(false);
	}

	public static void HideScreenshot (bool hideAR, bool hideShare) {
		vAR_conjunt.SetActive(!hideAR);
		vShare_pas_inicial.SetActive(!hideShare);
	}
}
