using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends typed characters to every live word and advances steps and choices as words complete.
/// </summary>
public class TypingManager : MonoBehaviour
{
    public delegate void StringDelegate(string str);
    public StringDelegate SceneEnded;
    public GameManager GameMan;
    /// <summary> Data de la scene</summary>
    public StoryScene currentStory;
    //le nombre de mots tapés pour la scène actuelle (utilisé pour repérer à quelle moment il faut changer d'étape)
    public int currentStoryWordCount = 0;
    //l'identifiant de l'étape actuelle pour repérer à quelle moment il faut changer d'étape)
    public int currentStoryStep = 0;

    public FontType ft;
    public Font[] Fonts;

    public List<WordData> randomWords;
    public List<TypableWord> currentWords;

    //le point d'apparition des mots qui changera en fonction de l'accessoire donné
    public RectTransform WordOrigin;
    public Object WordPrefab;

    public bool choiceMode;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // LeftControl skips the remaining steps and goes straight to the end choices, once a scene has started.
        if (Input.GetKeyDown(KeyCode.LeftControl) && currentStory != null)
        {
            foreach (TypableWord tw in currentWords)
            {
                tw.DisappearAndDestroy();
            }

            currentWords.Clear();
            // Choices already on their way after the last step do not come a second time.
            CancelInvoke("CreateEndChoices");
            CreateEndChoices();

        }

        // inputString holds every character typed this frame, possibly several.
        foreach (char letter in Input.inputString)
        {
            //On évitel a tocuhe "delete" ou la touche "Entrer" pour éviter les bugs
            if (letter == '\b' || letter == '\n' || letter == '\r' || letter == ' ')
            {
                Debug.Log("autre touche pressée");
                continue;
            }
            Debug.Log(letter);
            // Iterates a copy because a completed word triggers WordTyped, which removes it from
            // currentWords mid-loop.
            List<TypableWord> wordsToType = new List<TypableWord>();

            foreach (TypableWord tw in currentWords)
            {
                wordsToType.Add(tw);
            }

            foreach (TypableWord tw in wordsToType)
            {
                //on essaie de frapper une lettre sur chaque mots
                tw.TypeLetter(letter);
            }
        }   
    }

    /// <summary> Démarrer une scène de l'histoire</summary>
    /// <param name="scene"> Les données de la scène </param>
    public void StartStoryScene(StoryScene scene)
    {
        //Remettre la liste de mot à zéro
        currentWords.Clear();
        choiceMode = false;
        currentStory = scene;
        currentStoryWordCount = 0;
        currentStoryStep = 0;
        // A copy, so drawing words does not empty the scene's own list.
        randomWords = new List<WordData>();
        foreach(WordData wd in scene.randomWords) {
            randomWords.Add(wd);
        }

        // A scene with no steps goes directly to the choices.
        if (currentStory.steps.Count > 0)
        {
            StartStep(currentStory.steps[0]);
        }
        else
        {
            //ici commencer à créer les choix de fin 
            CreateEndChoices();
        }

    }
    public void StartStep(StoryStep step)
    {
        currentStoryWordCount = 0;
        for (int i = 0; i< step.nbRandomWords; i++)
        {
            // Precondition: the pool is not empty here.
            int randindex = Random.Range(0, randomWords.Count);
            InstantiateWordData(randomWords[randindex]);
            randomWords.RemoveAt(randindex);
        }

        foreach(WordData wd in step.WordDatas)
        {
            InstantiateWordData(wd);
        }
    }

    public TypableWord InstantiateWordData(WordData wd, string linkedChoice)
    {
        TypableWord tw = InstantiateWordData(wd);
        tw.linkedChoice = linkedChoice;
        return tw;
    }
    public TypableWord InstantiateWordData(WordData wd)
    {
        TypableWordData twd = new TypableWordData(currentStory, wd);

        // WordPrefab must be a GameObject with TypableWord on its root.
        TypableWord tw = (Instantiate(WordPrefab, WordOrigin) as GameObject).GetComponent<TypableWord>();

        tw.SetTypableWordData(twd);
        // FontType values index Fonts, so the array must follow the enum order.
        tw.SetFont(Fonts[(int)twd.textFont]);
        currentWords.Add(tw);

       tw.WordTyped += WordTyped;
        return tw;
    }

    public void WordTyped(TypableWord tw)
    {
        currentWords.Remove(tw);
        // A word left over from the steps has no linkedChoice and is no choice.
        if (choiceMode && tw.linkedChoice != "")
        {
            // In choice mode the typed word's linkedChoice picks the next scene, and the other
            // choices are removed.
            if (SceneEnded != null) SceneEnded(tw.linkedChoice);

            foreach (TypableWord word in currentWords)
            {
                word.DisappearAndDestroy();
            }

            currentWords.Clear();
        }
        else
        {
            currentStoryWordCount++;
            //Si le nombre de mots tapés pour cette étape est supérieurr au nombre de mots nécessaires pour passer à l'étape suivante
            // Past the last step, the words left over change nothing.
            if (currentStoryStep < currentStory.steps.Count && currentStory.steps[currentStoryStep].nbWordBeforeNextStep <= currentStoryWordCount)
            {
                currentStoryStep++;

                // Past the last step, choices appear after 1.5 s; Invoke finds the method by name,
                // so renaming CreateEndChoices breaks this.
                if (currentStoryStep >= currentStory.steps.Count)
                {
                    //Appeler la fonction pour créer les choix de fin
                    Invoke("CreateEndChoices", 1.5f);
                    Debug.Log("APPARITION DES CHOIX");
                }
                else
                {
                    StartStep(currentStory.steps[currentStoryStep]);
                }
            }
        }
    }

    public void CreateEndChoices()
    {
        choiceMode = true;
        foreach (StoryChoice choice in currentStory.endChoices)
        {
            // Choices leading to a scene in scenesDone are skipped; if all are, no word appears.
            if (!GameMan.scenesDone.Contains(choice.linkedView))
            {
                InstantiateWordData(choice.word, choice.linkedView);
            }
            
        }
    }
}
