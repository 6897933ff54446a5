// The host's part of a Unity scene: builds the game's objects, wires them as the inspector would,
// and turns typed lines into frames. Sprites, clips and fonts are blank placeholders with names.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>sceneToTest, when given, sets the "For Tests" fields of GameManager.</summary>
    public static GameManager Build(string sceneToTest)
    {
        // Debug is on only when a scene name was given; the tests then expect typing play to open
        // that scene instead of Intro, as with Nightclub, whose choices appear at once.
        GameObject root = new GameObject("Scene", typeof(RectTransform));
        GameManager game = root.AddComponent<GameManager>();
        game.debug = sceneToTest != null;
        game.sceneToTest = sceneToTest;

        BackgroundManager background = game.backgroundMan = root.AddComponent<BackgroundManager>();
        background.Background1 = Child("Background1", root.transform).AddComponent<SpriteRenderer>();
        // The background starts on a sprite named Menu; the Space test expects that name back at
        // the front after the crossfade.
        background.Background1.sprite = new Sprite { name = "Menu" };
        background.Background2 = Child("Background2", root.transform).AddComponent<SpriteRenderer>();

        AudioManager audio = root.AddComponent<AudioManager>();
        audio.musics = new AudioClip[4];
        // Clip i is named after the Musics value i + 1, so musics[0] carries the name of
        // (Musics)1, which the menu test expects to read MainTheme; these names are what Program
        // prints and the tests compare.
        for (int i = 0; i < audio.musics.Length; i++) audio.musics[i] = new AudioClip { name = ((Musics)(i + 1)).ToString() };
        audio.source1 = root.AddComponent<AudioSource>();
        audio.source2 = root.AddComponent<AudioSource>();
        // Only source1 plays at the start; source2 stays silent for the music crossfade, which the
        // tests expect to swap the two sources.
        audio.source1.clip = audio.musics[0];
        audio.source1.Play();

        // The word prefab is a live child of the scene root: Instantiate copies it with its Main,
        // Shade and Mask children and the Filled text under Mask, and remaps each copy's fields to
        // its own texts.
        GameObject prefab = Child("Word", root.transform);
        TypableWord word = prefab.AddComponent<TypableWord>();
        word.anim = prefab.AddComponent<Animator>();
        word.mainText = Label("Main", prefab.transform);
        word.shadeText = Label("Shade", prefab.transform);
        word.maskTrans = (RectTransform)Child("Mask", prefab.transform).transform;
        // Filled sits under the mask, and Program reads the uncovered letters as the mask's width
        // over Filled's width: with 4 letters, Filled 80 wide and the mask 40, it shows 2.
        word.filledText = Label("Filled", word.maskTrans);

        TypingManager typing = game.typingMan = root.AddComponent<TypingManager>();
        typing.GameMan = game;
        typing.currentWords = new List<TypableWord>();
        typing.WordPrefab = prefab;
        // Five fonts, named after FontType values 0 to 4; the override test expects texts to carry
        // the names VT323 and Courgette.
        typing.Fonts = new Font[5];
        for (int i = 0; i < typing.Fonts.Length; i++) typing.Fonts[i] = new Font { name = ((FontType)i).ToString() };

        Transform canvas = Child("Canvas", root.transform).transform;
        game.MainCanvasWordOrigin = (RectTransform)Child("MainCanvasWordOrigin", canvas).transform;
        GameObject menu = Child("Menu", canvas);
        game.menuAnim = menu.AddComponent<Animator>();
        // The menu's Animator starts with Active true, so the menu reads as shown before any frame
        // runs.
        game.menuAnim.SetBool("Active", true);
        // The play button is a copy of the prefab under Menu, and its word is set after copying,
        // so the prefab itself keeps a null word.
        game.playButton = (Object.Instantiate(prefab, menu.transform) as GameObject).GetComponent<TypableWord>();
        game.playButton.word = "play";

        GameObject blackboard = Child("Blackboard", canvas);
        blackboard.AddComponent<Animator>();
        // The Animator goes on the blackboard before WordSupport, so
        // support.GetComponent<Animator>() finds it; only School gets this support, and the other
        // scenes get null and place words at MainCanvasWordOrigin.
        WordSupport support = blackboard.AddComponent<WordSupport>();
        support.wordPanel = (RectTransform)Child("WordPanel", blackboard.transform).transform;

        // wake turns on every override flag, and the tests expect each value to reach its texts
        // and animator; with randomPosition it is expected inside half the scene's 400 by 200
        // wordZone, so x within 200 and y within 100 of zero, turned by angle 15.
        WordData wake = Word("wake");
        wake.overwritingColor = true;
        wake.mainUnfillColor = new Color(1, 0, 0, 1);
        wake.mainFillColor = new Color(0, 1, 0, 1);
        wake.overwritingFont = true;
        wake.textFont = FontType.VT323;
        wake.overwritingFontSize = true;
        wake.fontSize = 60;
        wake.overwritingAppDisp = true;
        wake.Apparition = ApparitionType.Fading;
        wake.Disparition = DisparitionType.Fading;
        wake.overwritingSpeedFilling = true;
        wake.speedFilling = 0.1f;
        wake.randomPosition = true;
        wake.angle = 15;
        // up keeps the scene's defaults apart from its position.
        WordData up = Word("up");
        up.position = new Vector2(0, -60);

        // Choices name scenes by sceneName, and Scenes[0] is Intro; Step(3, 2, dress) needs three
        // typed words and adds two drawn from randomWords, so it shows three, while Hospital's
        // step shows two words but needs one, and Nightclub has no steps.
        game.Scenes = new List<StoryScene>
        {
            Story("Intro", "Bedroom", Musics.MainTheme, null, DisparitionType.Shrink,
                new List<StoryStep> { Step(2, 0, wake, up), Step(3, 2, Word("dress")) },
                new List<WordData> { Word("coffee"), Word("shower"), Word("toast") },
                Choice("School", "school"), Choice("Nightclub", "party")),
            Story("School", "Classroom", Musics.School, support, DisparitionType.None,
                new List<StoryStep> { Step(2, 0, Word("chalk"), Word("quiz")) }, new List<WordData>(),
                Choice("Hospital", "faint"), Choice("Intro", "home")),
            Story("Nightclub", "Club", Musics.Nightclub, null, DisparitionType.FadingMove,
                new List<StoryStep>(), new List<WordData>(),
                Choice("Hospital", "faint"), Choice("School", "school")),
            Story("Hospital", "Ward", Musics.Hospital, null, DisparitionType.Fading,
                new List<StoryStep> { Step(1, 0, Word("rest"), Word("sleep")) }, new List<WordData>(),
                Choice("Intro", "again")),
        };
        return game;
    }

    /// <summary>Plays one typed line, a frame a character, then runs frames until nothing is pending.</summary>
    public static void Play(string line)
    {
        // Each character gets a frame of its own, as if typed one at a time.
        foreach (char c in line)
        {
            // A space is both typed and pressed as Space, which crossfades the background.
            if (c == ' ') Engine.Frame(" ", KeyCode.Space);
            // A Ctrl+letter character presses LeftControl instead of being typed.
            else if (c >= 1 && c <= 26 && c != '\b' && c != '\t' && c != '\n' && c != '\r') Engine.Frame("", KeyCode.LeftControl);
            else Engine.Frame(c.ToString());
        }
        // Each frame moves game time by 0.02 s, so this runs every delay to its end and leaves a
        // settled screen for Program to print.
        Engine.RunUntilIdle();
    }

    static GameObject Child(string name, Transform parent)
    {
        // The GameObject constructor takes a RectTransform as the transform because it is a
        // Transform, which is why casting a child's transform to RectTransform works.
        GameObject child = new GameObject(name, typeof(RectTransform));
        // Parenting is only this field, and Instantiate and Destroy find children by scanning it,
        // so a copied or destroyed object takes its children along.
        child.transform.parent = parent;
        return child;
    }

    static Text Label(string name, Transform parent)
    {
        Text text = Child(name, parent).AddComponent<Text>();
        // Labels start at size 40, the same as each scene's mainFontSize.
        text.fontSize = 40;
        return text;
    }

    static WordData Word(string word) => new WordData { word = word };

    static StoryStep Step(int nbWordBeforeNextStep, int nbRandomWords, params WordData[] words) =>
        new StoryStep { nbWordBeforeNextStep = nbWordBeforeNextStep, nbRandomWords = nbRandomWords, WordDatas = new List<WordData>(words) };

    static StoryChoice Choice(string scene, string word) => new StoryChoice { linkedView = scene, word = Word(word) };

    /// <summary>
    /// Every scene shares the Courgette font, white unfilled colour, the same fill colour, size 40
    /// and a 400 by 200 word zone; they differ in background, music, support, disparition, steps,
    /// random words and choices.
    /// </summary>
    static StoryScene Story(string name, string background, Musics music, WordSupport support, DisparitionType disparition,
        List<StoryStep> steps, List<WordData> randomWords, params StoryChoice[] endChoices) => new StoryScene
    {
        sceneName = name,
        backgroundSprite = new Sprite { name = background },
        support = support,
        music = music,
        mainFont = FontType.Courgette,
        mainUnfillColor = Color.white,
        mainFillColor = new Color(1, 0.8f, 0, 1),
        mainFontSize = 40,
        disparition = disparition,
        wordZone = new Vector2(400, 200),
        steps = steps,
        randomWords = randomWords,
        endChoices = new List<StoryChoice>(endChoices),
    };
}
