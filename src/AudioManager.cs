/*
 * Crossfades game music between two audio sources. Source1 fades out while source2 fades in with
 * the new clip, and then the two are swapped so that source1 names the one now playing. A single
 * instance is kept across scene loads and reached through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip[] musics;

    public AudioSource source1;
    public AudioSource source2;

    private int currentMusicId = 0;
    // Start is called before the first frame update
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Changer la musique du jeu
    public void FadeToMusic(Musics m)
    {
        StopAllCoroutines();

        // Musics.None (0) becomes -1, which fades to silence, and MainTheme (1) becomes index 0 of
        // musics.
        int id =(int) m - 1;
        Debug.Log("Musique id " + id);
        // A request for the current id starts no fade, but the id is still recorded.
        if (id != currentMusicId)
        {
            StartCoroutine(FadeToMusicCoroutine(id, 1f));
        }

        currentMusicId = id;
    }

    public IEnumerator FadeToMusicCoroutine(int id, float duration)
    {
        float startVol = source1.volume;

        source2.volume = 0f;

        if (id != -1)
        {
            source2.Stop();
            source2.clip = musics[id];
            // The new clip starts at the old clip's playback position rather than from its
            // beginning.
            source2.time = source1.time;
            source2.Play();
        }

        for (float f = 0; f < duration; f += Time.deltaTime)
        {
            source1.volume = (1 - (f / duration)) * startVol;
            if (id != -1)
            {
                source2.volume = (f / duration);
            }
            
            
            yield return null;
        }

        source1.volume = 0f;
        source1.Stop();

        if (id != -1)
        {
            source2.volume = 1f;
        }

        // The swap makes the next fade start from the source that is now audible.
        AudioSource temp = source1;
        source1 = source2;
        source2 = temp;
    }
}
