/*
 * Crossfades between two stacked sprite renderers. Background1 sits in front and fades to
 * transparent over Background2. Their depths and references are then swapped so that Background1
 * is again the visible one. Pressing space starts a fade with no new sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public SpriteRenderer Background1;
    public SpriteRenderer Background2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            ChangeBackgroundIn(null, 1f);
        }
    }

    //Changer le Background pour passer au suivant
    public void ChangeBackgroundIn(Sprite newBg, float duration)
    {
        // Stopping a running fade first lets the new one restart from fixed positions and full
        // opacity.
        StopAllCoroutines();
        StartCoroutine(ChangeBackgroundCoroutine(newBg, duration));
    }

    public IEnumerator ChangeBackgroundCoroutine(Sprite newBG, float duration)
    {
        Background1.transform.localPosition = new Vector3(0, 0, 0);
        // A z of 0.5 keeps Background2 behind Background1 while the front one fades.
        Background2.transform.localPosition = new Vector3(0, 0, 0.5f);

        Background1.color = Color.white;

        // A null sprite keeps Background2's current image, so the fade reveals whatever it already
        // shows.
        if (newBG != null)  Background2.sprite = newBG;

        Background2.color = Color.white;

        for (float f = 0; f < duration;f+= Time.deltaTime)
        {
            Background1.color = new Color(1, 1, 1, 1 - (f / duration));
            yield return null;
        }

        Background2.transform.localPosition = new Vector3(0, 0, 0);
        Background1.transform.localPosition = new Vector3(0, 0, 0.5f);

        SpriteRenderer temp = Background1;
        Background1 = Background2;
        Background2 = temp;

    }
}
