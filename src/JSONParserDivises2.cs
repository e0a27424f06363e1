/*
 * Despite the name, this splits the text on commas and keeps the second field as the rate.
 */
using UnityEngine;

public class JSONParserDivises2 {

	public JSONParserDivises2 () {
	
	}

    public Divises2 ParseString(string val) {
    Divises2 d = new Divises2();
    string[] divides = val.Split(','); 
         int i = 0;
        foreach (string sdivides in divides)
        {
            // Example: "a,1.25,b" gives "1.25". With fewer than two fields, the rate stays null.
            if (i == 1) d.SetDivisesRate(sdivides);
            i++;
        }

        return d;
    }

}
