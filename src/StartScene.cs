using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScene : MonoBehaviour
{

    public Button soundButton;
    public GameObject disableLine;
    bool muted;

    // Use this for initialization
    void Start()
    {
        // playIntro does nothing if music is already playing, so coming back to the menu does not
        // restart it.
        SoundManager.playIntro();
        RequestBanner();
        muted = SoundManager.mutedMusic;
        disableLine.SetActive(muted);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartScence2()
    {
        SoundManager.playOneShotClick();
        // This load is synchronous, unlike the LoadSceneAsync calls in the other scenes.
        SceneManager.LoadScene("Start2");
    }

    public void StartGame()
    {
        SoundManager.playOneShotClick();
        SceneManager.LoadScene("King");
    }

   

    public void Rate()
    {
        SoundManager.playOneShotClick();
        
        UniRate.Instance.RateIfNetworkAvailable();
    }

    public void Mute()
    {
        // This toggle and MusicButton's each keep their own flag, read from the music source when
        // their scene starts.
        muted = !muted;
        disableLine.SetActive(muted);
        SoundManager.Instance.sourceMusic.mute = muted;
    }

    void RequestBanner()
    {
        string AD_UNIT_ID_ANDROID = "ca-app-pub-0000000000000000/0000000000";
        // Runs on every menu Start, so the banner is set up and shown again each time the menu
        // loads.
        admob.Admob.Instance().initAdmob(AD_UNIT_ID_ANDROID, AD_UNIT_ID_ANDROID);
        admob.Admob.Instance().showBannerRelative(admob.AdSize.SmartBanner, admob.AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
    }

}
