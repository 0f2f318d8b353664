// The start: it does the engine's part. It builds the prefabs as assets and, for each scene that the scripts
// load by name, the objects, fields and button listeners that the scripts look up; then it loads "Load", runs the
// frames and reads the player's commands (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static GameObject point, line, lineEnded, guideLine, multiLine, number, arrow, level, stage, popupRate;
    static Sprite[] numbers;
    static Sprite speakerOn, speakerOff, star;

    public static void Main()
    {
        Start();
        string command;
        while (Engine.running && (command = Console.ReadLine()) != null)
            Run(command);
    }

    /// <summary>Builds the prefabs, registers the scenes and loads the first one.</summary>
    public static void Start()
    {
        numbers = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
        speakerOn = new Sprite { name = "speaker on" };
        speakerOff = new Sprite { name = "speaker off" };
        star = new Sprite { name = "star" };
        BuildPrefabs();
        Engine.Scene("Load", BuildLoad);
        Engine.Scene("Home", BuildHome);
        Engine.Scene("ListLevel", BuildListLevel);
        Engine.Scene("ListStage", BuildListStage);
        Engine.Scene("GamePlay", BuildGamePlay);
        Engine.Scene("Shop", BuildShop);
        SceneManager.LoadScene("Load");
        Frames(3);
    }

    /// <summary>
    /// Runs one command: tap NAME, key NAME (each then runs 0.1 s), drag x1 y1 x2 y2 …, wait SECONDS or show.
    /// </summary>
    public static void Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.enabled && b.interactable
                    && (b.gameObject.name == rest || b.GetComponentInChildren<Text>()?.text == rest));
                if (button)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("No button to tap: " + rest);
                Frames(6);
                break;
            case "key":
                if (Enum.TryParse(rest, out KeyCode key))
                    Engine.Key(key);
                else
                    Console.WriteLine("No key: " + rest);
                Frames(6);
                break;
            case "drag":
                Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray());
                break;
            case "wait":
                Frames(Math.Max(1, (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 60)));
                break;
            case "show":
                Show();
                Frames(1);
                break;
            default:
                Console.WriteLine("Commands: tap NAME, key NAME, drag x1 y1 x2 y2 ..., wait SECONDS, show");
                Frames(1);
                break;
        }
    }

    /// <summary>Runs that many frames, or fewer if the program quits.</summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && Engine.running; i++)
            Engine.Frame();
    }

    /// <summary>Presses at the first world point, moves 0.2 units a frame through the others, releases at the last.</summary>
    static void Drag(float[] p)
    {
        float pixels = Screen.height / (Camera.main.orthographicSize * 2);
        Vector3 ToScreen(float x, float y) => new Vector3(x * pixels + Screen.width / 2f, y * pixels + Screen.height / 2f, 0);
        Engine.Pointer(ToScreen(p[0], p[1]), true);
        Frames(1);
        for (int i = 2; i + 1 < p.Length; i += 2)
        {
            float dx = p[i] - p[i - 2], dy = p[i + 1] - p[i - 1];
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 0.2));
            for (int s = 1; s <= steps; s++)
            {
                Engine.Pointer(ToScreen(p[i - 2] + dx * s / steps, p[i - 1] + dy * s / steps), true);
                Frames(1);
            }
        }
        Frames(2);
        Engine.Pointer(Input.mousePosition, false);
        Frames(1);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine("text \"" + text.text + "\"");
        foreach (Button button in Object.FindObjectsOfType<Button>())
            Console.WriteLine("button " + button.gameObject.name + (button.interactable ? "" : " (not interactable)"));
        foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            Console.WriteLine("object " + collider.gameObject.name + " at " + At(collider.transform.position));
        string[] lines = { line.name, lineEnded.name, guideLine.name, multiLine.name };
        foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Transform t = sprite.transform;
            string name = sprite.gameObject.name.Replace("(Clone)", "");
            string FromTo(float length) => "from " + At(t.position) + " to " + At(t.position + t.rotation * new Vector3(0, length, 0));
            if (lines.Contains(name))
                Console.WriteLine("line " + sprite.gameObject.name + " " + FromTo(sprite.size.y * t.localScale.y));
            else if (sprite.GetComponent<Number>())
                Console.WriteLine("counter " + sprite.sprite?.name + " at " + At(t.position));
            else if (name == arrow.name)
                Console.WriteLine("arrow " + FromTo(1));
        }
        foreach (Image image in Object.FindObjectsOfType<Image>())
            if (!image.GetComponent<Button>())
                Console.WriteLine("image " + image.gameObject.name + " (" + string.Join(", ",
                    new[] { image.color.r, image.color.g, image.color.b, image.color.a }.Select(Format)) + ")");
    }

    /// <summary>A world point as the dots print, with no -0.</summary>
    static string At(Vector3 p) => "(" + Format(p.x) + ", " + Format(p.y) + ")";

    static string Format(float value)
    {
        string text = value.ToString("0.##", CultureInfo.InvariantCulture);
        return text == "-0" ? "0" : text;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name);
        Engine.Asset(go);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    static Button MakeButton(string name, Transform parent, params Action[] onClick)
    {
        var button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (Action call in onClick)
            button.onClick.AddListener(call);
        return button;
    }

    static Text MakeText(string name, Transform parent) => Make(name, parent, typeof(Text)).GetComponent<Text>();

    static Image Star(string name, Transform parent)
    {
        var image = Make(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = star;
        return image;
    }

    static void BuildPrefabs()
    {
        point = Prefab("Point", typeof(SpriteRenderer), typeof(Node), typeof(CircleCollider2D));
        point.GetComponent<CircleCollider2D>().radius = 0.4f;
        Make("Pick", point.transform, typeof(SpriteRenderer), typeof(Pick));

        line = Prefab("Line", typeof(SpriteRenderer), typeof(Line), typeof(BoxCollider2D));
        line.tag = "Line";
        line.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        line.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);

        lineEnded = Prefab("Ended line", typeof(SpriteRenderer));
        guideLine = Prefab("Guide line", typeof(SpriteRenderer));
        multiLine = Prefab("Multi-line", typeof(SpriteRenderer));
        multiLine.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        number = Prefab("Number", typeof(SpriteRenderer), typeof(Number));
        arrow = Prefab("Arrow", typeof(SpriteRenderer));

        level = Prefab("Level", typeof(Image), typeof(Button), typeof(Level));
        var lv = level.GetComponent<Level>();
        MakeText("Label", level.transform);
        lv.locker = Inactive("Locker", level.transform);
        lv.infoStage = Make("Info", level.transform);
        lv.txtInforStage = MakeText("Stages done", lv.infoStage.transform);
        level.GetComponent<Button>().onClick.AddListener(lv.OnButtonDown);

        stage = Prefab("Stage", typeof(Image), typeof(Button), typeof(Stage));
        var st = stage.GetComponent<Stage>();
        MakeText("Label", stage.transform);
        st.lockImg = Inactive("Lock", stage.transform);
        st.star = Make("Stars", stage.transform);
        st.star1 = Star("Star1", st.star.transform);
        st.star2 = Star("Star2", st.star.transform);
        st.star3 = Star("Star3", st.star.transform);
        stage.GetComponent<Button>().onClick.AddListener(st.OnButtonDown);

        popupRate = Prefab("Rate popup", typeof(Rate), typeof(BannerController));
        var rate = popupRate.GetComponent<Rate>();
        rate.starTxt = MakeText("Stars", popupRate.transform);
        rate.RateBtn = MakeButton("Send rating", popupRate.transform, rate.RateButton);
        rate.RateBtn.interactable = false;
        Action[] stars = { rate.Star1, rate.Star2, rate.Star3, rate.Star4, rate.Star5 };
        Image[] images = stars.Select((call, i) => MakeButton("Star" + (i + 1), popupRate.transform, call).GetComponent<Image>()).ToArray();
        foreach (Image image in images)
            image.sprite = star;
        (rate.star1, rate.star2, rate.star3, rate.star4, rate.star5) = (images[0], images[1], images[2], images[3], images[4]);
    }

    static void BuildLoad()
    {
        var canvas = Make("Loading canvas", null, typeof(LoadControl));
        canvas.GetComponent<LoadControl>().textLoading = MakeText("Loading", canvas.transform);
    }

    static void BuildHome()
    {
        var controller = Make("GameController", null, typeof(GameController), typeof(Ads),
            typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        var gc = controller.GetComponent<GameController>();
        (gc.pointPrefab, gc.linePrefab, gc.lineEndedPrefab, gc.lineShankPrefab, gc.multiLineSankPrefab) = (point, line, lineEnded, guideLine, multiLine);
        (gc.numberPrefab, gc.arrowPrefab, gc.levelPrefab, gc.stagePrefab, gc.popupRate) = (number, arrow, level, stage, popupRate);
        gc.number = numbers;
        (gc.spriteSpeakerOn, gc.spriteSpeakerOff) = (speakerOn, speakerOff);
        gc.colors = new[]
        {
            new Color(0.2f, 0.6f, 1, 1), new Color(1, 0.5f, 0.2f, 1), new Color(0.4f, 0.8f, 0.3f, 1), new Color(0.8f, 0.3f, 0.8f, 1),
            new Color(1, 0.85f, 0.1f, 1), new Color(0.5f, 0.5f, 0.5f, 1), new Color(0.25f, 0.25f, 0.25f, 1)
        };
        gc.colorsNode = new[] { new Color(0.2f, 0.6f, 1, 1), new Color(1, 0.4f, 0.4f, 1), new Color(0.3f, 0.8f, 0.5f, 1) };

        var canvas = new GameObject("Home");
        canvas.SetActive(false);
        gc.canvas = canvas;
        var home = canvas.AddComponent<HomeControl>();
        home.popupQuitGame = Inactive("Quit prompt", canvas.transform);
        MakeButton("Quit", home.popupQuitGame.transform, home.Quit);
        MakeButton("Cancel", home.popupQuitGame.transform, home.Cancel);
        MakeButton("Play", canvas.transform, gc.Play, gc.PlayButtonSound);
        MakeButton("Shop", canvas.transform, gc.ShopButton, gc.PlayButtonSound);
        MakeButton("Rate", canvas.transform, gc.OnRateBtn, gc.PlayButtonSound);
        MakeButton("More games", canvas.transform, home.MoreGame);
        Button share = MakeButton("Share", canvas.transform);
        share.onClick.AddListener(share.gameObject.AddComponent<Share>().OnAndroidTextSharingClick);
        var speaker = MakeButton("Speaker", canvas.transform).gameObject.AddComponent<SoundController>();
        (speaker.spriteSpeakerOn, speaker.spriteSpeakerOff) = (speakerOn, speakerOff);
        Button promo = MakeButton("Promo", canvas.transform);
        promo.onClick.AddListener(promo.gameObject.AddComponent<MyAd>().OnClickAds);
        Make("Outer ring", canvas.transform, typeof(Image), typeof(RotateOuterring));
        Make("Fragment", canvas.transform, typeof(Fragment));
    }

    static void BuildListLevel()
    {
        var canvas = Make("ListLevel", null);
        var levels = Make("Levels", canvas.transform, typeof(Levels)).GetComponent<Levels>();
        levels.txt = MakeText("Total", canvas.transform);
        MakeButton("Back", canvas.transform, levels.GotoHomeScene);
        MakeButton("Shop", canvas.transform, levels.GotoShop);
    }

    static void BuildListStage()
    {
        var canvas = Make("ListStage", null);
        var stages = Make("Stages", canvas.transform, typeof(Stages)).GetComponent<Stages>();
        stages.txtLV = MakeText("Level", canvas.transform);
        stages.txtInforStar = MakeText("Progress", canvas.transform);
        MakeButton("Back", canvas.transform, stages.BackToListLevel);
        MakeButton("Shop", canvas.transform, stages.GotoShop);
    }

    static void BuildGamePlay()
    {
        var canvas = Make("GamePlay", null);
        var points = Make("Points", canvas.transform, typeof(Points)).GetComponent<Points>();
        // The scene holds the value that Maps checks.
        typeof(Points).GetField("pass", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(points, 1232123456);
        points.stage = MakeText("Stage", canvas.transform);
        points.level = MakeText("Level", canvas.transform);
        points.undo = MakeButton("Undo", canvas.transform, points.Undo).gameObject;
        points.hintBtn = MakeButton("Hint", canvas.transform, points.Hint);
        MakeText("Hints", points.hintBtn.transform);
        points.nextBtn = MakeButton("Next", canvas.transform, points.NextMap);
        points.list = MakeButton("List", canvas.transform, points.ShowList).gameObject;

        GameObject cover = points.finishCover = Inactive("Result", canvas.transform);
        GameObject Rating(string name) => Make(name, cover.transform, typeof(Image), typeof(TextFinishControl));
        (points.exellent, points.perfect, points.good, points.oops) = (Rating("Excellent"), Rating("Perfect"), Rating("Good"), Rating("Oops"));
        (points.star1, points.star2, points.star3) = (Star("Star1", cover.transform), Star("Star2", cover.transform), Star("Star3", cover.transform));
        points.stage1 = MakeText("Stage", cover.transform);
        points.levelI1 = MakeText("Level", cover.transform);
        MakeButton("Replay", cover.transform, points.Replay);

        points.popupShop = Inactive("Shop popup", canvas.transform);
        points.popupShop.AddComponent<BannerController>();
        MakeButton("Shop", points.popupShop.transform, points.GotoShop);
        MakeButton("Close", points.popupShop.transform, points.EscapePopup);

        points.popupInvite = Inactive("Invite popup", canvas.transform);
        var invite = points.popupInvite.AddComponent<Invite>();
        points.popupInvite.AddComponent<BannerController>();
        MakeButton("Watch", points.popupInvite.transform, invite.PlayRewardVideo);
        MakeButton("Cancel", points.popupInvite.transform, points.ButtonInviteCancel);
    }

    static void BuildShop()
    {
        var shop = Make("Shop", null, typeof(Frames), typeof(Purchaser));
        var frames = shop.GetComponent<Frames>();
        var purchaser = shop.GetComponent<Purchaser>();
        frames.hintTxt = MakeText("Hints", shop.transform);
        MakeButton("Back", shop.transform, frames.Back);
        frames.freeHint = MakeButton("Free hint", shop.transform, frames.FreeHint);
        MakeButton("Remove ads", shop.transform, frames.RemoveAds);
        MakeButton("12 hints", shop.transform, frames.Hint1);
        MakeButton("30 hints", shop.transform, frames.Hint2);
        MakeButton("50 hints", shop.transform, frames.Hint3);
        MakeButton("100 hints", shop.transform, frames.Hint4);
        MakeButton("Restore", shop.transform, purchaser.RestorePurchases);
    }
}
