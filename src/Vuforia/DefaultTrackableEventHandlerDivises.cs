/*
 * Tracking handler for an AR image target that shows EUR conversions into USD, GBP and JPY. It
 * registers itself with the TrackableBehaviour on the same object and starts hidden. When the
 * target is found it shows its children, optionally vibrates, plays a sound and disables the
 * camera's BoxCollider. It then starts the rate downloads, and OnGUI slides a banknote up from the
 * screen bottom with the three amounts while onTrack is true. When tracking is lost, the children
 * are hidden again and drawing stops.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandlerDivises : MonoBehaviour,
                                                ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
        /// <summary>
        /// Amount multiplied into each downloaded rate before display; the default of 1 shows the
        /// raw rate.
        /// </summary>
        public float quantitat = 1;
        public string mfrom = "EUR";

        private TrackableBehaviour mTrackableBehaviour;

        /// <summary>
        /// For each currency, one field holds the parsed result, one the number after scaling by
        /// quantitat, and one the formatted text drawn by OnGUI.
        /// </summary>
        private Divises2 GBP;
        private String GBPs;
        private float GBPf;

        private Divises2 JPY;
        private String JPYs;
        private float JPYf;

        private Divises2 USD;
        private String USDs;
        private float USDf;

        /// <summary>
        /// Set true by DownloadDivises and false by OnTrackingLost; OnGUI draws only while it is
        /// true.
        /// </summary>
        private bool onTrack = false;
        System.DateTime start;

        /// <summary>
        /// Milliseconds since start, used directly as the banknote's upward pixel offset.
        /// </summary>
        private double temps;
        private string ITActual;
        /// <summary>
        /// Screen.width is an int, so this is integer division: a width of 1080 gives 54.
        /// </summary>
        private float _fontSize;

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            _fontSize = Screen.width / 20;
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

            // Hides all children and clears onTrack until the target is first found.
            OnTrackingLost();

        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS


        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Only DETECTED and TRACKED count as found; any other status hides the content.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS

        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();

            // Each new detection downloads the rates again and restarts the slide-in.
            DownloadDivises(); // get new rates
            
            if (PrefController.vibrate)
            {
                Handheld.Vibrate(); // vibrate phone
            }

            // The scene must contain an "ARCamera" object with an AudioSource and a BoxCollider,
            // or this throws. InitGrem, when present, turns that collider back on every frame.
            GameObject c = GameObject.Find("ARCamera");
            c.GetComponent<AudioSource>().clip = Resources.Load("glup") as AudioClip; // glup sound
            c.GetComponent<AudioSource>().Play();
            c.GetComponent<BoxCollider>().enabled = false;

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }
        }


        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            
            onTrack = false;

        }

        public void OnGUI()
        {
            GUI.contentColor= Color.black;

            if (onTrack)
            {
                // Elapsed time stops updating once it reaches two thirds of the screen height. On
                // a 1920-pixel screen the note rises about one pixel per millisecond and settles
                // near y = 640, though one frame may overshoot.
                if (temps < (Screen.height / 1.5f))
                {
                    TimeSpan t= DateTime.Now.Subtract(start);
                
                    temps = t.TotalMilliseconds;
                }

                // The skin and the texture are loaded from Resources on every GUI call.
                GUI.skin = Resources.Load("UserInterface/skin_billete") as GUISkin;
                GUI.skin.label.fontSize = (int) _fontSize;
                // The note is 80% of the screen wide with a 10% left margin, and its height is a
                // third of its width. A width of 1080 gives x 108, width 864 and height 288.
                GUI.DrawTexture(new Rect(Screen.width / 10f, Screen.height - (float)temps, Screen.width - ((Screen.width / 5f)), ((Screen.width - Screen.width / 5f) / 3f)), Resources.Load("UserInterface/billete") as Texture2D);
                // The labels sit a twentieth of the screen height below the note's top edge, at x
                // positions of width/6.4, width/2.4 and width/1.5.
                GUI.Label(new Rect((Screen.width / 6.4f), Screen.height - (float)temps + (Screen.height / 20), Screen.width, Screen.height), USDs+" \nDOLLAR(S)");
                GUI.Label(new Rect((Screen.width / 2.4f), Screen.height - (float)temps + (Screen.height / 20), Screen.width, Screen.height), GBPs+" \nLIBRA(S)");
                GUI.Label(new Rect((Screen.width / 1.5f) ,  Screen.height - (float)temps + (Screen.height / 20), Screen.width, Screen.height), JPYs+" \nYEN(S)");
                
                GUI.contentColor= Color.white;
            }
        }

        public void DownloadDivises()
        {
            StartCoroutine(DownloadDivisesParse());
            // The coroutine has already run up to its first yield, so the "-" placeholders are set
            // before onTrack lets OnGUI draw them.
            temps = 0;
            start=DateTime.Now;
            onTrack=true;
        }

        private IEnumerator DownloadDivisesParse()
        {

            GBPs = "-";
            JPYs = "-";
            USDs = "-";

            JSONParserDivises2 parser= new JSONParserDivises2();
        
            // The three requests run one after another, each starting only after the previous one
            // has finished.
            WWW wwwUSD = new WWW("http://download.finance.yahoo.com/d/quotes.csv?f=sl1d1&s=EURUSD=X");

            yield return wwwUSD;
            USD= parser.ParseString(wwwUSD.text);
            // A missing field parses as 0. Non-numeric text throws and ends the coroutine, so the
            // later currencies keep showing "-".
            USDf=System.Convert.ToSingle(USD.DivisesRate, System.Globalization.CultureInfo.InvariantCulture);
            USDf*=quantitat;
            // Example: a rate of 1.1 with quantitat 20 gives 22 and shows as "22.00".
            USDs=USDf.ToString("0.00");

            WWW wwwGBP = new WWW("http://download.finance.yahoo.com/d/quotes.csv?f=sl1d1&s=EURGBP=X");

            yield return wwwGBP;
            GBP= parser.ParseString(wwwGBP.text);
            GBPf=System.Convert.ToSingle(GBP.DivisesRate, System.Globalization.CultureInfo.InvariantCulture);
            GBPf*=quantitat;
            GBPs=GBPf.ToString("0.00");

            WWW wwwJPY = new WWW("http://download.finance.yahoo.com/d/quotes.csv?f=sl1d1&s=EURJPY=X");

            yield return wwwJPY;
            JPY= parser.ParseString(wwwJPY.text);
            JPYf=System.Convert.ToSingle(JPY.DivisesRate, System.Globalization.CultureInfo.InvariantCulture);
            JPYf*=quantitat;
            JPYs=JPYf.ToString("0.00");
            
        }

        #endregion // PRIVATE_METHODS
    }
}
