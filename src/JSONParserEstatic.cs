/*
 * Reads and writes the short-key metadata form of a bundle's flags. ParseString splits on commas
 * and colons and sends each quoted value, by key, to a BundleEstatic setter. GenerateMetaData
 * builds the matching string and writes "1" for each flag argument that is not null.
 */
using UnityEngine;

public class JSONParserEstatic {
	private const string VERSION = "v";
	private const string VIDEOVERSION = "vv";
	private const string ESTATIC = "e";
	private const string DRAG = "d";
	private const string SPHERE = "s";
	private const string RESIZE = "r";
	private const string GYRO = "g";
	private const string EDIT = "ed";
	private const string REORIENTAR= "ro";
	private const string RECORD= "re";
	
	public JSONParserEstatic(){
		
	}
	public BundleEstatic ParseString(string val){
		
		BundleEstatic bundle = new BundleEstatic ();
		string[] parts = val.Split(',');
		foreach (string s in parts) {
			string[] sep = s.Split(':');
			if(sep.Length>1){
				string field = GetJSONValue(sep[0]);
				// Keys are compared exactly, so "v" and "vv" do not clash.
				if(field.Equals(VERSION)){
					bundle.SetVersion(GetJSONValue(sep[1]));
				}
				else if(field.Equals(VIDEOVERSION)){
					bundle.SetVideoVersion(GetJSONValue(sep[1]));
				}
				else if(field.Equals(ESTATIC)){
					bundle.SetEstatic(GetJSONValue(sep[1]));
				}
				else if(field.Equals(DRAG)){
					bundle.SetDrag(GetJSONValue(sep[1]));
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
		return bundle;
	}
	
	/// <summary>
	/// The piece needs at least two double quotes, as in the other parsers.
	/// </summary>
	private string GetJSONValue(string val){
		int i0 = val.IndexOf('"');
		int i1 = val.LastIndexOf('"');
		int size = (i1-(i0+1));
		return val.Substring (i0+1, size);
	}	
	
	/// <summary>
	/// Only nullness is tested, so any non-null flag emits "1" whatever its text. Example: with
	/// estatic and drag set, videoversio null and versio "3", the result is
	/// {"e":"1","d":"1","v":"3"}.
	/// </summary>
	public string GenerateMetaData(string estatic, string sphere, string gyro, string resize, string drag, string edit, string reorientar, string record, string versio, string videoversio){
		string final = "{";
		if (estatic != null) {
			final += "\"e\":\"1\",";		
		}
		if (sphere != null) {
			final += "\"s\":\"1\",";
		}
		if (gyro != null) {
			final += "\"g\":\"1\",";
		}
		if (resize != null) {
			final += "\"r\":\"1\",";
		}
		if (drag != null) {
			final += "\"d\":\"1\",";
		}
		if (edit != null) {
			final += "\"ed\":\"1\",";
		}
		if (reorientar != null) {
			final += "\"ro\":\"1\",";
		}
		if (record != null) {
			final += "\"re\":\"1\",";
		}
		if (videoversio != null) {
			final += "\"vv\":\""+videoversio+"\",";
		}
		// The version pair is written last with no trailing comma, which closes off the comma left
		// by each earlier pair.
		final += "\"v\":\""+versio+"\"}";
		return final;
	}
	
}
