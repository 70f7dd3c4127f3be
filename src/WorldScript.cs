/*
 * Shows one AdMob interstitial per scene load, polling each frame until one is ready. On Android
 * the Escape key (the back button) loads scene 0.
 */
using UnityEngine;

public class WorldScript : MonoBehaviour {

    public int currentWorld;
    private bool isAd;
    private bool isReady;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (!isAd)
        {
            // isAd stays false until an ad has been shown, so readiness is checked again each
            // frame.
            isReady = AdMobAndroid.isInterstitalReady();
            if (isReady)
            {
                AdMobAndroid.displayInterstital();
                isAd = true;
            }
        }
        
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel(0);
            }
        }
        
	}
}
