/*
 * Builds a download URL from an identifier of the form ID_NAME. The part after the underscore is
 * stored in bundleName and the full URL in bundleMeta, where other components can read them.
 */
using UnityEngine;

public class FormatURLCloud : MonoBehaviour {

    public string bundleName;
    public string bundleMeta;

    public void GetURLMetaData(string url)
    {
        int from, to;
        int length = 0;
        string substring;
        string output = "https://dl.dropboxusercontent.com/s/";

        //dropbox ID
        from = 0;
        // Example: "abc_def" gives to = 3, so the ID is "abc". With no underscore, to is -1 and
        // Substring throws.
        to = url.LastIndexOf('_');
        length = to - from;
        substring = url.Substring(from, length);
        output = output + substring + "/";

        // For "abc_def" this takes "def", so bundleMeta ends in /abc/def.txt?dl=1.
        from = url.IndexOf('_');
        substring = url.Substring((from + 1));
        bundleName = substring;
        output = output + substring + ".txt?dl=1";

        bundleMeta=output;

    }
	
	
}
