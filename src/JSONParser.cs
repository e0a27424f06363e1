/*
 * Turns a flat, one-level JSON-like string of quoted keys and quoted values into a Bundle by plain
 * splitting, not real JSON parsing. The text is split on commas into pairs and each pair on
 * colons. The quoted key then picks which Bundle setter gets the quoted value. Unknown keys and
 * pieces without a colon are skipped.
 */
using UnityEngine;

public class JSONParser {
	private const string BUNDLE_NAME = "name";
	private const string ANDROID_BUNDLE = "android";
	private const string IPHONE_BUNDLE = "iphone";
	private const string VIDEO = "video";
	private const string BUNDLE_URL_KEY = "bundleurl";
	private const string VERSION = "version";
	private const string VIDEOVERSION = "videoversion";
	private const string SIZE = "size";
	private const string IMAGETARGET = "imagetarget";
	private const string PASSWORD = "password";
	private const string ESTATIC = "estatic";
	private const string DRAG = "drag";
	private const string HOLE = "hole";
	private const string SPHERE = "sphere";
	private const string RESIZE = "resize";
	private const string GYRO = "gyro";
	private const string EDIT = "edit";
	private const string REORIENTAR= "reorientar";
	private const string RECORD= "record";

	public JSONParser(){

	}
	public Bundle ParseString(string val){

		Bundle bundle = new Bundle ();
		// A comma inside any value splits that pair apart, so values cannot hold commas.
		string[] parts = val.Split(',');
		foreach (string s in parts) {
			string[] sep = s.Split(':');
			if(sep.Length>1){
				string field = GetJSONValue(sep[0]);
				if(field.Equals(BUNDLE_NAME)){
					bundle.SetBundleName(GetJSONValue(sep[1]));
				}
				else if(field.Equals(ANDROID_BUNDLE)){
					bundle.SetAndroidBundle(GetJSONValue(sep[1]));
				}
				else if(field.Equals(IPHONE_BUNDLE)){
					bundle.SetIphoneBundle(GetJSONValue(sep[1]));
				}
				else if(field.Equals(VIDEO)){
					bundle.SetVideo(GetJSONValue(sep[1]));
				}
				else if(field.Equals(BUNDLE_URL_KEY)){
					bundle.SetBundleDetailUrl(GetJSONValue(sep[1]));
				}
				else if(field.Equals(VERSION)){
					bundle.SetVersion(GetJSONValue(sep[1]));
				}
				else if(field.Equals(VIDEOVERSION)){
					bundle.SetVideoVersion(GetJSONValue(sep[1]));
				}
				else if(field.Equals(SIZE)){
					bundle.SetSize(GetJSONValue(sep[1]));
				}
				else if(field.Equals(IMAGETARGET)){
					bundle.SetImageTarget(GetJSONValue(sep[1]));
				}
				else if(field.Equals(PASSWORD)){
					bundle.SetPassword(GetJSONValue(sep[1]));
				}
				else if(field.Equals(ESTATIC)){
					bundle.SetEstatic(GetJSONValue(sep[1]));
				}
				else if(field.Equals(DRAG)){
					bundle.SetDrag(GetJSONValue(sep[1]));
				}
				else if(field.Equals(HOLE)){
					bundle.SetHole(GetJSONValue(sep[1]));
				}
				else if(field.Equals(SPHERE)){
					bundle.SetSphere(GetJSONValue(sep[1]));
				}
				else if(field.Equals(RESIZE)){
					bundle.SetResize(GetJSONValue(sep[1]));
				}
				else if(field.Equals(GYRO)){
					bundle.SetGyro(GetJSONValue(sep[1]));
				}
				else if(field.Equals(EDIT)){
					bundle.SetEdit(GetJSONValue(sep[1]));
				}
				else if(field.Equals(REORIENTAR)){
					bundle.SetReorientar(GetJSONValue(sep[1]));
				}
				else if(field.Equals(RECORD)){
					bundle.SetRecord(GetJSONValue(sep[1]));
				}
			}
		}
		// Fields that never appear keep whatever the new Bundle started with.
		return bundle;
	}

	/// <summary>
	/// Returns the text between the first and last double quote. For {"name" this gives i0 = 1 and
	/// i1 = 6, so size = 4 and Substring(2, 4) yields name. The outer braces fall outside the
	/// quotes and are dropped. A piece needs at least two quotes, because with fewer the size is
	/// negative and Substring throws.
	/// </summary>
	private string GetJSONValue(string val){
		int i0 = val.IndexOf('"');
		int i1 = val.LastIndexOf('"');
		int size = (i1-(i0+1));
		return val.Substring (i0+1, size);
	}
}
