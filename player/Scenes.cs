// The start's scenes: the objects and fields that Unity's scene files would hold for each scene of
// the game. The screen is 720 x 1280, centred on (0, 0).
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    public static void Register()
    {
        Engine.scenes["MenuScene"] = Menu;
        Engine.scenes["OptionScene"] = () => LoginHolder<OptionScript>(Object("Canvas"));
        Engine.scenes["LoginScene"] = Login;
        Engine.scenes["Logic"] = Logic;
        Engine.scenes["GameOverScene"] = GameOver;
        Engine.scenes["ScoreTableScene"] = ScoreTable;
        Engine.scenes["SettingScene"] = Setting;
        Engine.scenes["ChallengeScene"] = Challenge;
        Engine.scenes["ChallengeResultScene"] = ChallengeResult;
    }

    static GameObject Object(string name, GameObject parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Object(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, float y = 0)
    {
        Image image = Object(name, parent).AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        image.transform.localPosition = new Vector3(0, y, 0);
        return image;
    }

    /// <summary>The screen's script, with the login that AutologinScript runs beside it.</summary>
    static T LoginHolder<T>(GameObject canvas) where T : MonoBehaviour, new()
    {
        T screen = canvas.AddComponent<T>();
        canvas.AddComponent<AutologinScript>();
        // Its Escape belongs to LoginScene.
        canvas.AddComponent<LoginScript>().enabled = false;
        return screen;
    }

    /// <summary>A list: its parent, its item template with the item's Texts, and the "no found" Text.</summary>
    static (GameObject parent, GameObject item, Text nofound) List(GameObject screen, string nofound, params string[] fields)
    {
        GameObject item = Object("Item", screen, false);
        foreach (string field in fields) Label(field, item);
        return (Object("List", screen), item, Label("NoFound", screen, nofound));
    }

    static void Menu()
    {
        Object("Canvas").AddComponent<MenuScript>();

        SoundManager sound = Object("SoundManager").AddComponent<SoundManager>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.efxSource1 = sound.gameObject.AddComponent<AudioSource>();
        sound.efxSource2 = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource.clip = sound.MenuClip = new AudioClip("MenuMusic");
        sound.CountDownClip = new AudioClip("CountDown");
        sound.StartSoundClip = new AudioClip("StartSound");
        sound.Every1000PointClip = new AudioClip("Every1000Points");
        sound.TappingNoiseClip = new AudioClip("TappingNoise");
        sound.ButtonClick = new AudioClip("ButtonClick");
        sound.Last5SecClip = new AudioClip("Last5Sec");

        ToastScript toast = Object("Toast").AddComponent<ToastScript>();
        toast.toastObj = Object("ToastPanel", toast.gameObject, false);
        toast.toastText = Label("ToastText", toast.toastObj);
        toast.LoadingObj = Object("Loading", toast.gameObject, false);
        Label("LoadingText", toast.LoadingObj, "Loading...");
    }

    static void Login()
    {
        GameObject canvas = Object("Canvas");
        canvas.AddComponent<LoginScript>();
        canvas.AddComponent<FBholder>();
    }

    static void Logic()
    {
        GameObject canvas = Object("MainUICanvas");
        LogicScript logic = canvas.AddComponent<LogicScript>();
        GameLogic game = canvas.AddComponent<GameLogic>();
        game.logscript = logic;
        logic.CharcaterFaces = new GameObject[9];
        game.beardPrefabs = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject face = Picture("Face" + i, canvas, "Face" + i, 100).gameObject;
            face.SetActive(false);
            Object("Beard", face).transform.localPosition = new Vector3(0, -200, 0);
            Picture("Pillar", face, "Pillar", -120);
            logic.CharcaterFaces[i] = face;

            GameObject beard = Picture("BeardPrefab" + i, null, "Beard" + i).gameObject;
            beard.AddComponent<Collider2D>().size = new Vector2(120, 80);
            beard.SetActive(false);
            game.beardPrefabs[i] = beard;
        }
        logic.Timertext = Label("Timer", canvas);
        game.Scoretext = Label("Score", canvas, "0");
        logic.clickBut = Object("TapButton", canvas);

        Text countDownParent = Label("CountDownPanel", canvas, "Get Ready");
        Text countDownText = Label("CountDown", countDownParent.gameObject);
        countDownText.gameObject.AddComponent<TweenAlpha>();
        TextCountDown countDown = countDownText.gameObject.AddComponent<TextCountDown>();
        countDown.Timertext = logic.Timertext.gameObject;
        countDown.Scoretext = game.Scoretext.gameObject;
        countDown.logicScript = logic;

        GameObject bottom = Object("ScreenBottom", canvas);
        bottom.transform.localPosition = new Vector3(0, -680, 0);
        Collider2D edge = bottom.AddComponent<Collider2D>();
        edge.isTrigger = true;
        edge.size = new Vector2(720, 80);
        bottom.AddComponent<ScreenReach>();
    }

    static void GameOver()
    {
        GameObject canvas = Object("Canvas");
        GameOverScript gameOver = LoginHolder<GameOverScript>(canvas);
        canvas.AddComponent<FBSharing>();
        gameOver.ScoreText = Label("Score", canvas);
        gameOver.LoginScreen = Object("LoginScreen", canvas, false);
        Label("LoginText", gameOver.LoginScreen, "Log in with Facebook");
        gameOver.ChallengePanel = Object("ChallengePanel", canvas, false);
        ChallengeSendScript send = gameOver.ChallengePanel.AddComponent<ChallengeSendScript>();
        (send.parentItemObj, send.ItemObj, send.nofound) = List(gameOver.ChallengePanel, "No friends found", "SrNo", "Name");
    }

    static void ScoreTable()
    {
        GameObject canvas = Object("Canvas");
        ScoreTableScript table = canvas.AddComponent<ScoreTableScript>();
        table.HighScore_10Sec = Label("HighScore_10Sec", canvas);
        table.HighScore_20Sec = Label("HighScore_20Sec", canvas);
    }

    static void Setting()
    {
        GameObject canvas = Object("Canvas");
        SettingScript setting = canvas.AddComponent<SettingScript>();
        setting.MusicBtn = Object("MusicBtn", canvas).AddComponent<Image>();
        setting.SoundEffectBtn = Object("SoundEffectBtn", canvas).AddComponent<Image>();
        setting.OnSprite = new Sprite("On");
        setting.OffSprite = new Sprite("Off");
    }

    static void Challenge()
    {
        GameObject canvas = Object("Canvas");
        ChallengeReciveScript challenges = canvas.AddComponent<ChallengeReciveScript>();
        (challenges.parentItemObj, challenges.ItemObj, challenges.nofound) =
            List(canvas, "No challenges found", "SrNo", "PlayerName", "PlayerScore", "Game_Option");
    }

    static void ChallengeResult()
    {
        GameObject canvas = Object("Canvas");
        ChallangeResultScript results = canvas.AddComponent<ChallangeResultScript>();
        (results.parentItemObj, results.ItemObj, results.nofound) =
            List(canvas, "No challenges found", "P1Name", "P1Score", "P2Name", "P2Score", "GameOption", "WinnerLabel");
    }
}
