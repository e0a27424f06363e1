/*
 * Builds a download URL from a string in a single static call. The first nine characters are
 * dropped, and the rest is split at '=' into an ID and a token.
 */
using UnityEngine;

public class FormatURLZenmeNix : MonoBehaviour {

	

	public static string GetURLMetaData(string url)
    {
        // A string shorter than nine characters throws here.
        url = url.Substring(9);
        int from, to;
        int length = 0;
        string substring;
        string output="https://dl.dropboxusercontent.com/s/";

        //dropbox ID
        from = 0;
        // Example: if the remainder is "abc=xyz", the result ends in
        // /s/abc.txt?token_hash=xyz&dl=1.
        to = url.LastIndexOf('=');
        length = to - from;
        substring = url.Substring(from, length);
        output = output + substring+".txt?token_hash=";

        from = url.IndexOf('=');
        substring = url.Substring((from + 1));
        output = output + substring+"&dl=1";

        return output;

    }
}
