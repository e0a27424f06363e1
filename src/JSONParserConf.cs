/*
 * Parses a flat string of quoted key and value pairs into a Conf. It splits on commas and colons
 * the same way as JSONParser and passes the vibracio, qr_scan and qr_window values to their
 * setters.
 */
using UnityEngine;

public class JSONParserConf{
	private const string VIBRACIO = "vibracio";
	private const string QR_SCAN = "qr_scan";
	private const string QR_WINDOW = "qr_window";
	
	public JSONParserConf(){
		
	}
	public Conf ParseString(string val){
		
		Conf conf = new Conf ();
		string[] parts = val.Split(',');
		foreach (string s in parts) {
			string[] sep = s.Split(':');
			if(sep.Length>1){
				string field = GetJSONValue(sep[0]);
				if(field.Equals(VIBRACIO)){
					conf.SetVibracio(GetJSONValue(sep[1]));
				}
				else if(field.Equals(QR_SCAN)){
					conf.SetQRScan(GetJSONValue(sep[1]));
				}
				else if(field.Equals(QR_WINDOW)){
					conf.SetQRWindow(GetJSONValue(sep[1]));
				}
			}
		}
		return conf;
	}
	
	/// <summary>
	/// The same rule applies here: the piece needs at least two double quotes.
	/// </summary>
	private string GetJSONValue(string val){
		int i0 = val.IndexOf('"');
		int i1 = val.LastIndexOf('"');
		int size = (i1-(i0+1));
		return val.Substring (i0+1, size);
	}	
}
