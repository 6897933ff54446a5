using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-scene defaults; each WordData can override them field by field.
/// </summary>
[System.Serializable]
public class StoryScene
{
    //Nom de la scène
    public string sceneName;
    public Sprite backgroundSprite;
    //l'accessoire de cette scène
    public WordSupport support;
    //la musique de cette scène
    public Musics music;
    //la police utilisée
    public FontType mainFont;

    public Color mainUnfillColor;
    public Color mainFillColor;
    //La taille du texte
    public int mainFontSize;
    //Animation du mot à son apparition
    public ApparitionType apparition;
    //animation du mot quand on le valide
    public DisparitionType disparition;
    //La zone d'apparition des mots
    public Vector2 wordZone;

    [Space()]

    //la liste des étapes de la scène structurées par des données
    public List<StoryStep> steps;
    //La liste des mots aléatoires 
    public List<WordData> randomWords;

    [Header("Choice Mode")]
    public List<StoryChoice> endChoices;

    /// <summary>
    /// Seconds for the mask to widen to each newly typed letter.
    /// </summary>
    public float speedFilling = 0.2f;
}

/// <summary>
/// nbWordBeforeNextStep counts words typed since the step started, including earlier words still on
/// screen.
/// </summary>
[System.Serializable]
public class StoryStep
{
    //Le nombre de mots avant de passer à l'étape suivante
    public int nbWordBeforeNextStep;

    public bool randomWord;
    /// <summary>
    /// Drawn without replacement from the scene's pool, which all steps share, so total draws must
    /// not exceed its size.
    /// </summary>
    public int nbRandomWords;
    public List<WordData> WordDatas;
}

[System.Serializable]
public class StoryChoice
{
    /// <summary>
    /// Scene name passed to NextScene; the choice is hidden once this name is in scenesDone.
    /// </summary>
    public string linkedView;
    public int minimumScore;
    public int maxScore;
    public WordData word;
}

[System.Serializable]
public class WordData
{
    public string word;
    //Le type d'effet sur le mot (défaut = Neutral)
    public WordType type;



    public bool overwritingColor;
    //les deux couleurs du masque et de l'ombre
    public Color mainUnfillColor;
    public Color mainFillColor;

    public bool overwritingFont;
    //La police de caractères utilisée
    public FontType textFont;

    public bool overwritingFontSize;
    public int fontSize;

    /// <summary>
    /// One flag overrides both the apparition and the disparition.
    /// </summary>
    public bool overwritingAppDisp;
    //Animation du mot à son apparition
    public ApparitionType Apparition;
    //animation du mot quand on le valide
    public DisparitionType Disparition;
    //vitesse de remplissage du mot
    public bool overwritingSpeedFilling;
    public float speedFilling;


    public bool randomPosition;
    public Vector2 position = new Vector2(0, 0);
    //angle du mot
    public float angle;
}

public class TypableWordData
{
    public string word;
    //Le type d'effet sur le mot (défaut = Neutral)
    public WordType type;

    //les deux couleurs du masque et de l'ombre
    public Color mainUnfillColor;
    public Color mainFillColor;

    //La police de caractères utilisée
    public FontType textFont;
    public int fontSize;


    //Animation du mot à son apparition
    public ApparitionType apparition;
    //animation du mot quand on le valide
    public DisparitionType disparition;
    //vitesse de remplissage du mot
    public float speedFilling;

    public Vector2 position = new Vector2(0, 0);

    //angle du mot
    public float angle;

    /// <summary>
    /// Each overriding flag picks the word's own value, otherwise the scene default.
    /// </summary>
    public TypableWordData(StoryScene scene, WordData wordData)
    {
        word = wordData.word;
        type = wordData.type;
        mainUnfillColor = wordData.overwritingColor ? wordData.mainUnfillColor : scene.mainUnfillColor; 
        mainFillColor = wordData.overwritingColor ? wordData.mainFillColor : scene.mainFillColor;
        textFont = wordData.overwritingFont ? wordData.textFont : scene.mainFont;
        fontSize= wordData.overwritingFontSize ? wordData.fontSize : scene.mainFontSize;

        apparition = wordData.overwritingAppDisp ? wordData.Apparition : scene.apparition;
        disparition = wordData.overwritingAppDisp ? wordData.Disparition : scene.disparition;
        speedFilling = wordData.overwritingSpeedFilling ? wordData.speedFilling : scene.speedFilling;

        if (wordData.randomPosition)
        {
            // Centred on the origin: wordZone (400, 200) gives x from -200 to 200 and y from -100
            // to 100.
            position = new Vector2((scene.wordZone.x/2) - Random.Range(0, scene.wordZone.x), scene.wordZone.y/2 - Random.Range(0,scene.wordZone.y));
        }
        else
        {
            position = wordData.position;
        }

        angle = wordData.angle;
    }
}
