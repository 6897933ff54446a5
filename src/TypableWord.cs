using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One on-screen word; the mask over filledText widens as correct letters are typed.
/// </summary>
public class TypableWord : MonoBehaviour
{
    [Header("Main")]
    /// <summary> Le mot en lui-même</summary>
    public string word = "text";
    /// <summary> Nom de l'objet associé au choix du mot</summary>
    public string linkedChoice = "";

    //masque qui n'apparait que si la bonne lettre est tapée
    public RectTransform maskTrans;
    private int currentLetter = 0;

    public float maskFillDuration = 0.5f;

    [Header("Links")]
    //Le Text Main et le Text Filled
    public Text mainText;
    public Text filledText;
    //est-ce que le mot disparait à la fin par lui-même ?
    public bool disappearAtEnd;
    //l'animator du mot
    public Animator anim;
    //Pour avoir une ombre du main mesh
    public Text shadeText;
    public delegate void TypableWordDelegate(TypableWord tw);
    public TypableWordDelegate WordTyped;

    // Start is called before the first frame update
    void Start()
    {
        mainText.text = word;

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Fonction appellée à l'apparition du mot pour l'initialiser
    public void SetTypableWordData(TypableWordData twd)
    {
        mainText.text = shadeText.text = word = twd.word;

        mainText.fontSize = twd.fontSize;
        filledText.fontSize = twd.fontSize;
        shadeText.fontSize = twd.fontSize;
        mainText.color = shadeText.color = twd.mainUnfillColor;
        filledText.color = twd.mainFillColor;

        transform.localPosition = twd.position;
        maskFillDuration = twd.speedFilling;

        // A disparition of None leaves the word on screen after it is typed.
        disappearAtEnd = (twd.disparition != DisparitionType.None);
        // Enum values are passed as ints, so their order must match the Animator conditions.
        anim.SetInteger("ApparitionMode", (int)twd.apparition);

        if (disappearAtEnd)
        {
            anim.SetInteger("DisparitionMode", (int)twd.disparition);
        }
        anim.SetInteger("IdleMode", (int)twd.type);

        anim.SetBool("Active", true);

        transform.localEulerAngles = new Vector3(0, 0, twd.angle);
    }

    //Changement de police
    public void SetFont(Font f)
    {
        mainText.font = f;
        shadeText.font = f;
        filledText.font = f;
    }

    /// <summary>
    /// Linear tween of the mask width; 0 to 100 over 0.5 s gives 50 at 0.25 s. The final assignment
    /// covers the last frame stopping short of duration.
    /// </summary>
    public IEnumerator MaskGrowingToSize(float endWidth, float duration)
    {
        float startWidth = maskTrans.rect.width;

        for (float f = 0; f < duration; f += Time.deltaTime)
        {
            maskTrans.sizeDelta = new Vector2(startWidth + (endWidth - startWidth) * (f / duration), maskTrans.sizeDelta.y);
            yield return null;
        }

        maskTrans.sizeDelta = new Vector2(endWidth, maskTrans.sizeDelta.y);
    }

    //Taper une lettre (checker si la lettre tapée est bonne)
    public void TypeLetter(char letter)
    {
        if (word.Length > 0)
        {
            Debug.Log("word "+ word + " current letter "+ currentLetter);
            //Si la lettre est correcte
            if (letter == word[currentLetter])
            {
                filledText.text = word.Substring(0, currentLetter + 1);
                // Rebuilds now so the width read below already fits the longer substring.
                LayoutRebuilder.ForceRebuildLayoutImmediate(filledText.rectTransform);
                // Stops a running tween so it cannot overwrite the new target width.
                StopAllCoroutines();
                StartCoroutine(MaskGrowingToSize(filledText.rectTransform.sizeDelta.x, maskFillDuration));
                currentLetter++;

                if (currentLetter == word.Length)
                {
                    EndWord();
                }
            }
            else
            {
                // Any wrong letter discards all progress on this word; since every letter reaches
                // every word, typing one word resets the others.
                ResetTyping();
            }
        } 
    }

    //Le mot est tapé
    public void EndWord()
    {
        // Listeners run before the destroy is scheduled; the one-second delay leaves time for the
        // exit animation.
        if (WordTyped != null) WordTyped.Invoke(this);

        if (disappearAtEnd)
        {
            anim.SetBool("Active", false);
            Destroy(gameObject, 1f);
        }
    }

    //Le mot est mal tapé, on retourne à 0
    public void ResetTyping()
    {
        StopAllCoroutines();
        StartCoroutine(MaskGrowingToSize(0, 0.1f));
        currentLetter = 0;
    }

    //Quand on en a fini avec le mot
    public void DisappearAndDestroy()
    {
        anim.SetBool("Active", false);
        Destroy(gameObject, 1f);
    }
}
