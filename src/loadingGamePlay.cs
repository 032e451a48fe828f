using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loadingGamePlay : MonoBehaviour {

    public Slider loadSlider;
    public float loadTime;

    bool once;

    // Use this for initialization
    void Start () {
        loadSlider.value = 0;
        once = false;
    }
	
	// Update is called once per frame
	void Update () {
        // loadTime is the fill rate per second, so with loadTime 0.5 the bar reaches 0.95 in about
        // 1.9 seconds.
        loadSlider.value += Time.deltaTime * loadTime;
        if (loadSlider.value >= .95f)
        {
            SceneManager.LoadScene("forest_scene2");
        }else if(loadSlider.value >= .6f && !once)
        {
            // The once flag limits this to a single interstitial between 0.6 and 0.95, followed by
            // loading the next ad.
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAd.Instance().LoadInterstitialAd(true);
            once = true;
        }
    }
}
