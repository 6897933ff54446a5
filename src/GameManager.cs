/*
 * Drives the game flow. Typing the play word hides the menu and starts the first story scene, and
 * each scene ended by the typing manager names the next one. A transition waits, hides the old
 * prop, crossfades the background and fades the music. It then shows the new prop and hands the
 * scene to the typing manager with its word origin set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("For Tests")]
    public bool debug;
    public string sceneToTest = "";

    [Header("Instances")]
    public Animator menuAnim;
    public BackgroundManager backgroundMan;
    public TypingManager typingMan;
    public List<string> scenesDone;

    [Header("Assets")]
    public List<StoryScene> Scenes;

    //Accessoire actuel de la scène
    public WordSupport currentWordSupport;

    public TypableWord playButton;
    public RectTransform MainCanvasWordOrigin;


    // Start is called before the first frame update
    void Start()
    {
        scenesDone = new List<string>();
        // The chosen end word's linked scene name arrives here, so each choice loads that scene.
        typingMan.SceneEnded += NextScene;
        typingMan.currentWords.Add(playButton);
        playButton.WordTyped += StartGame;
    }

    public void StartGame(TypableWord tw)
    {
        menuAnim.SetBool("Active", false);
        // The typed play word takes no more letters.
        typingMan.currentWords.Remove(tw);
        if (debug)
        {
            // Debug mode jumps straight to sceneToTest instead of the intro.
            NextScene(sceneToTest);
        }
        else
        {
            NextScene("Intro");
        }
    }

    public void StartStoryScene(StoryScene scene)
    {
        // Names are recorded before the transition so the typing manager leaves out choices that
        // lead to scenes already visited.
        scenesDone.Add(scene.sceneName);
        StartCoroutine(SceneTransition(scene));
    }

    //la transition entre les scenes
    public IEnumerator SceneTransition(StoryScene scene)
    {

        yield return new WaitForSeconds(1f);

        if (currentWordSupport != null)
        {
            currentWordSupport.Disappear();
            yield return new WaitForSeconds(1f);
        }

        backgroundMan.ChangeBackgroundIn(scene.backgroundSprite, 1f);
        yield return new WaitForSeconds(1f);

        AudioManager.Instance.FadeToMusic(scene.music);

        if (scene.support != null)
        {    
            currentWordSupport = scene.support;
            currentWordSupport.Appear();
            yield return new WaitForSeconds(3f);
            
            // Words are placed on the prop's panel only after its three-second appearance wait.
            typingMan.WordOrigin = currentWordSupport.wordPanel;
        }
        else
        {
            typingMan.WordOrigin = MainCanvasWordOrigin;
        }
        typingMan.StartStoryScene(scene);
    }

    public void NextScene(string name)
    {
        foreach(StoryScene scene in Scenes)
        {
            if (scene.sceneName == name)
            {
                // An unknown name does nothing, and if names repeat, the first match wins.
                StartStoryScene(scene);
                return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
