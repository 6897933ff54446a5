// The jobs of the game, played through the scene that play/ builds, a frame a character.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// One scene at a time for the whole class: the engine's lists are static, so each test first
    /// destroys the previous scene through Begin.
    /// </summary>
    static GameManager game;

    // A new scene for each test, as at a new start of the game.
    static void Begin(string sceneToTest = null)
    {
        // Destroying the root marks its children and their components destroyed, so the next frame
        // drops their behaviours and the old scene no longer reads input.
        if (game != null) Object.Destroy(game.gameObject);
        // Cleared so that the tests read the new scene's AudioManager through Instance, as the
        // menu test checks.
        AudioManager.Instance = null;
        game = Scene.Build(sceneToTest);
        // One frame runs every Start before the test acts.
        Engine.Frame("");
    }

    static List<string> Words() => game.typingMan.currentWords.ConvertAll(tw => tw.word);

    static TypableWord Find(string word) => game.typingMan.currentWords.Find(tw => tw.word == word);

    /// <summary>
    /// Unlike Scene.Play there is no RunUntilIdle at the end, so a test can look mid-animation;
    /// each frame is 0.02 s, so Frames("wake", 45) covers 49 frames, 0.98 s.
    /// </summary>
    static void Frames(string typed, int idleFrames)
    {
        foreach (char c in typed) Engine.Frame(c.ToString());
        for (int i = 0; i < idleFrames; i++) Engine.Frame("");
    }

    [Fact]
    public void Menu_ShowsPlay_WithTheMainTheme()
    {
        Begin();
        Assert.Equal("play", game.playButton.mainText.text);
        Assert.Equal(new List<string> { "play" }, Words());
        Assert.True(game.menuAnim.GetBool("Active"));
        Assert.Same(game.GetComponent<AudioManager>(), AudioManager.Instance);
        Assert.Equal("MainTheme", AudioManager.Instance.source1.clip.name);
    }

    [Fact]
    public void TypingPlay_StartsIntro_OrSceneToTestInDebug()
    {
        Begin();
        Scene.Play("play");
        Assert.False(game.menuAnim.GetBool("Active"));
        Assert.Equal("Bedroom", game.backgroundMan.Background1.sprite.name);
        Assert.Equal(new List<string> { "wake", "up" }, Words());
        Assert.All(game.typingMan.currentWords, tw => Assert.Same(game.MainCanvasWordOrigin, tw.transform.parent));

        // Nightclub has no steps, so its choices come at once.
        Begin("Nightclub");
        Scene.Play("play");
        Assert.Equal("Nightclub", AudioManager.Instance.source1.clip.name);
        Assert.Equal(new List<string> { "faint", "school" }, Words());
    }

    [Fact]
    public void RightLetters_WidenTheMask_WrongOneResets_TypedWordLeaves()
    {
        Begin();
        TypableWord play = game.playButton;
        // Backspace and carriage return are typed as characters of their own and are expected
        // neither to add a letter nor to reset the word, leaving pl.
        Scene.Play("p\bl\r");
        Assert.Equal("pl", play.filledText.text);
        Assert.True(play.maskTrans.sizeDelta.x > 0);
        // Once settled, the mask is as wide as the filled text, so all typed letters show.
        Assert.Equal(play.filledText.rectTransform.sizeDelta.x, play.maskTrans.sizeDelta.x);
        Scene.Play("x");
        // A wrong letter is expected to close the mask to zero.
        Assert.Equal(0, play.maskTrans.sizeDelta.x);

        Scene.Play("play");
        TypableWord wake = Find("wake");
        Frames("wake", 45);
        // After 0.98 s the word has left the list and its animator is off, but the object lives
        // until its delayed Destroy runs; after that it compares equal to null.
        Assert.DoesNotContain("wake", Words());
        Assert.False(wake.anim.GetBool("Active"));
        Assert.False(wake == null);
        Engine.RunUntilIdle();
        Assert.True(wake == null);

        // School's disparition is None: its typed words stay.
        Begin("School");
        Scene.Play("play");
        TypableWord chalk = Find("chalk");
        Scene.Play("chalk");
        // Under disparition None the typed word is expected to stay alive and shown.
        Assert.True(chalk != null && chalk.anim.GetBool("Active"));
    }

    [Fact]
    public void WordOverrides_ReachTextsAnimatorAndTransform_OthersKeepSceneDefaults()
    {
        Begin();
        Scene.Play("play");
        TypableWord wake = Find("wake"), up = Find("up");
        foreach (UnityEngine.UI.Text text in new[] { wake.mainText, wake.shadeText, wake.filledText })
        {
            Assert.Equal("VT323", text.font.name);
            Assert.Equal(60, text.fontSize);
        }
        Assert.Equal(new Color(1, 0, 0, 1), wake.shadeText.color);
        Assert.Equal(new Color(0, 1, 0, 1), wake.filledText.color);
        Assert.Equal((int)ApparitionType.Fading, wake.anim.GetInteger("ApparitionMode"));
        Assert.Equal((int)DisparitionType.Fading, wake.anim.GetInteger("DisparitionMode"));
        // 0.1 comes from wake's speedFilling; up sets none and is expected to get 0.2.
        Assert.Equal(0.1f, wake.maskFillDuration);
        Assert.Equal(15, wake.transform.localEulerAngles.z);
        // The random position is expected within half the 400 by 200 word zone.
        Assert.InRange(wake.transform.localPosition.x, -200, 200);
        Assert.InRange(wake.transform.localPosition.y, -100, 100);

        Assert.Equal("Courgette", up.mainText.font.name);
        Assert.Equal(40, up.mainText.fontSize);
        Assert.Equal(Color.white, up.mainText.color);
        Assert.Equal(0.2f, up.maskFillDuration);
        Assert.Equal(-60, up.transform.localPosition.y);
    }

    [Fact]
    public void TypedWords_AdvanceTheSteps_ThenChoicesAppearAfterTheLast()
    {
        Begin();
        Scene.Play("play");
        Scene.Play("wake");
        Assert.Equal(new List<string> { "up" }, Words());
        Scene.Play("up");
        List<string> step = Words();
        // Two random words and dress make three; the two differ, and drawing them leaves the
        // scene's list of three unchanged.
        Assert.Equal(3, step.Count);
        Assert.NotEqual(step[0], step[1]);
        Assert.All(step.GetRange(0, 2), w => Assert.Contains(w, new[] { "coffee", "shower", "toast" }));
        Assert.Equal("dress", step[2]);
        Assert.Equal(3, game.Scenes[0].randomWords.Count);

        Scene.Play(step[0]);
        Scene.Play(step[1]);
        // 70 idle frames, 1.4 s, empty the list, yet the choices come only when the pending work
        // runs to its end.
        Frames("dress", 70);
        Assert.Empty(Words());
        Engine.RunUntilIdle();
        Assert.Equal(new List<string> { "school", "party" }, Words());

        // Hospital's step shows a word more than it needs: typed before the choices, it only leaves.
        Begin("Hospital");
        Scene.Play("play");
        TypableWord sleep = Find("sleep");
        // rest alone meets the step's need of one; sleep, typed in the frames right after, is
        // expected to leave without counting as a choice.
        Frames("restsleep", 0);
        Assert.False(sleep.anim.GetBool("Active"));
        Engine.RunUntilIdle();
        Assert.Equal(new List<string> { "again" }, Words());
    }

    [Fact]
    public void TypingAChoice_StartsItsScene_AndOffersNoSceneAlreadyPlayed()
    {
        Begin();
        Scene.Play("play");
        Scene.Play("\u0001");
        TypableWord party = Find("party");
        Frames("school", 0);
        // Typing school is expected to empty the list at once, with party fading out and destroyed
        // once pending work ends.
        Assert.Empty(Words());
        Assert.False(party.anim.GetBool("Active"));
        Engine.RunUntilIdle();
        Assert.True(party == null);

        WordSupport support = game.Scenes[1].support;
        Assert.Equal("Classroom", game.backgroundMan.Background1.sprite.name);
        Assert.Equal("School", AudioManager.Instance.source1.clip.name);
        Assert.True(support.GetComponent<Animator>().GetBool("Active"));
        Assert.Equal(new List<string> { "chalk", "quiz" }, Words());
        // School has a support, so its words go under the support's wordPanel.
        Assert.All(game.typingMan.currentWords, tw => Assert.Same(support.wordPanel, tw.transform.parent));

        // "home" leads back to Intro, already played.
        Scene.Play("\u0001");
        // School offers Hospital and Intro, but Intro was played, so only faint is left.
        Assert.Equal(new List<string> { "faint" }, Words());
        Scene.Play("faint");
        // Hospital has no support: the blackboard hides and words return to MainCanvasWordOrigin.
        Assert.False(support.GetComponent<Animator>().GetBool("Active"));
        Assert.All(game.typingMan.currentWords, tw => Assert.Same(game.MainCanvasWordOrigin, tw.transform.parent));

        // A word left from the steps, typed once the choices are up, is no choice.
        Begin("Hospital");
        Scene.Play("play");
        Scene.Play("rest");
        Scene.Play("sleep");
        // After rest the choices are up, and typing sleep is expected to change nothing.
        Assert.Equal(new List<string> { "again" }, Words());
    }

    [Fact]
    public void LeftControl_SkipsToTheEndChoices()
    {
        Begin();
        Scene.Play("play");
        TypableWord wake = Find("wake");
        Scene.Play("\u0001");
        Assert.True(wake == null);
        Assert.Equal(new List<string> { "school", "party" }, Words());

        // Pressed while the last step's choices are on their way, it shows them once.
        Begin("Hospital");
        Scene.Play("play");
        // Ctrl after rest comes while the choices are already due; they are expected to appear
        // once, not twice.
        Scene.Play("rest\u0001");
        Assert.Equal(new List<string> { "again" }, Words());
    }

    [Fact]
    public void Space_CrossfadesTheBackground()
    {
        Begin();
        Scene.Play("play");
        SpriteRenderer front = game.backgroundMan.Background1;
        Engine.Frame(" ", KeyCode.Space);
        // 25 frames in all, 0.5 s, are expected to leave the front sprite about half faded.
        Frames("", 24);
        Assert.InRange(front.color.a, 0.4f, 0.6f);
        Engine.RunUntilIdle();
        // The renderers are expected to trade places: the other one, holding Menu, comes to the
        // front at z 0 and the old front goes back to z 0.5.
        Assert.Equal("Menu", game.backgroundMan.Background1.sprite.name);
        Assert.Equal(0, game.backgroundMan.Background1.transform.localPosition.z);
        Assert.Equal(0.5f, front.transform.localPosition.z);
    }

    [Fact]
    public void NewMusic_Crossfades_SameMusicStays_NoneFadesToSilence()
    {
        Begin();
        AudioManager audio = AudioManager.Instance;
        AudioSource main = audio.source1, other = audio.source2;
        audio.FadeToMusic(Musics.MainTheme);
        Engine.RunUntilIdle();
        // The music already playing is expected to keep source1 as it is.
        Assert.Same(main, audio.source1);

        audio.FadeToMusic(Musics.School);
        Frames("", 25);
        // 0.5 s into the change both sources are expected near half volume.
        Assert.InRange(main.volume, 0.4f, 0.6f);
        Assert.InRange(other.volume, 0.4f, 0.6f);
        Engine.RunUntilIdle();
        // After the crossfade the sources swap roles: source2 becomes source1, playing School at
        // full volume, and the old one stops.
        Assert.Same(other, audio.source1);
        Assert.Equal("School", other.clip.name);
        Assert.True(other.isPlaying && other.volume == 1);
        Assert.False(main.isPlaying);

        audio.FadeToMusic(Musics.None);
        Engine.RunUntilIdle();
        // Musics.None is expected to fade both sources to silence.
        Assert.False(main.isPlaying || other.isPlaying);
    }
}
