using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Menu : UIAnimation
{
    public ButtonToggle video;
    public GameObject wave;
    public RectTransform title;
    public Settings settings;

    private Vector3 _wavePosition;
    private float _deltaTime;

    private void Awake() {
        SceneManager.sceneLoaded += OnSceneLoaded;
        GameManager.instance.iapManager.handleSuccessPurchase += PurchaseSuccess;
    }

    private void Start() {
        video.IsOn(GameSettings.settings.video);
        GameSettings.settings.Default();
    }

    private void OnDestroy() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        GameManager.instance.iapManager.handleSuccessPurchase -= PurchaseSuccess;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        GameManager.instance.soundManager.PlayMusic ("background_music");
        UpdatePos ();
        LeanTween.delayedCall (0.2f, Appear);
    }

    private void Update() {
        _deltaTime += Time.deltaTime;
        if (_deltaTime > 1.5f) {
            _deltaTime = 0f;
            AddWave ();
        }
    }

    private void UpdatePos() {
        _wavePosition = title.position;
        foreach (AnimateData ad in data) {
            ad.UpdateStartPosition ();
        }
    }

    private void Appear() {
        foreach (AnimateData ad in data) {
            foreach (LTDescr ltd in ad.Animate(UIAEvent.UIAIn)) {
                ltd.setEaseInOutElastic ().setPeriod (0.8f);
            }
        }
    }

    public void Disappear() {

        foreach (AnimateData ad in data) {
            foreach (LTDescr ltd in ad.Animate(UIAEvent.UIAOut)) {
                ltd.setEaseInOutElastic().setPeriod(0.8f);
            }
        }
        LeanTween.delayedCall (2f, () => {
            LoadGamePlay();
        });
    }

    public void OnPlay() {
        GameManager.instance.soundManager.Tap ();
        GameManager.instance.gameMode = GameManager.GamePlayMode.Classic;
        Disappear ();
    }

    private void LoadGamePlay() {
        SceneManager.LoadScene ("GameScene");
    }

    private void AddWave() {
        GameObject w = Instantiate (wave, _wavePosition, Quaternion.identity);
        w.transform.SetParent (transform);
        w.GetComponent<RectTransform> ().SetSiblingIndex (1);
    }

    public void OnFacebook() {
        GameManager.instance.soundManager.Tap ();
        Application.OpenURL(Constants.FACEBOOK_LINK);
    }

    public void OnTwitter() {
        GameManager.instance.soundManager.Tap ();
        Application.OpenURL(Constants.TWITTER_LINK);
    }

    public void OnSettings() {
        GameManager.instance.soundManager.Tap ();
        settings.Init ();
    }

    public void OnEndlessMode() {
        GameManager.instance.soundManager.Tap ();
        if (!GameSettings.settings.endlessmode) {
            IAPManager iap = GameManager.instance.iapManager;
            iap.Purchase (Constants.IAP_ENDLESS_MODE);
        } else {
            GameManager.instance.gameMode = GameManager.GamePlayMode.Infinity;
            Disappear ();
        }
    }

    public void OnRate() {
        GameManager.instance.soundManager.Tap ();
        string url = null;
        #if UNITY_IOS
        url = Constants.APP_LINK_IOS;
        #elif UNITY_ANDROID
        url = Constants.APP_LINK_ANDROID;
        #endif

        Application.OpenURL(url);
    }

    public void OnMoreGames() {
        GameManager.instance.soundManager.Tap ();
        Application.OpenURL(Constants.MORE_APP_LINS);
    }

    public void OnVideo() {
        video.Toggle ();
        GameManager.instance.soundManager.Tap ();
        GameSettings.settings.video = video.isOn;
    }

    private void PurchaseSuccess(Product product) {
        if (product.definition.id == Constants.IAP_ENDLESS_MODE) {
            GameSettings.settings.endlessmode = true;
            Debug.Log ("product purchased: id: " + product.definition.id);
            transform.Find ("Buttons/Endless").GetComponent<EndlessButton> ().UpdateButton ();
        }
    }

    private void SetIsOn(Toggle toggle, bool value) {
        toggle.isOn = value;
        toggle.targetGraphic.enabled = !value;
    }
}
