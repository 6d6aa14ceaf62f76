/*
 * Plays one looping AudioSource per clip in layers, all started silent, and crossfades them from a
 * static intensity level that other code sets through SetIntensity. The source list is static, so
 * Start clears it before filling it. Update fades layer 0 in at intensity 0 and layer 1 in at any
 * other level, then sets the active layer's volume from the music option.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]

public class MusicManager : MonoBehaviour {

    private static int intensityLevel;
    static List<AudioSource> sources = new List<AudioSource>();


    public float fadeSpeed = 0.5f; //rate of transition

    // list of possible layers, in order!
    public List<AudioClip> layers;


    /// <summary>
    /// Raises a layer's volume by speed, capped at 100; calls for a layer beyond the created
    /// sources do nothing.
    /// </summary>
    private void fadeIn(int layer, float speed)
    {

        if (layer >= sources.Count)
            return;
        if (sources[layer].volume < 100f)
        {
            sources[layer].volume += speed;

            if (sources[layer].volume > 100f)
                sources[layer].volume = 100f;

        }
    }

    // slowly fade down source
    private void fadeOut(int layer, float speed)
    {

        // Floors at 0; missing layers are skipped the same way as in fadeIn.
        if (layer >= sources.Count)
            return;
        if (sources[layer].volume > 0f)
        {
            sources[layer].volume -= speed;
            if (sources[layer].volume < 0f)
                sources[layer].volume = 0f;

        }
    }

    // Use this for initialization
    void Start()
    {
        intensityLevel = 0;
        sources.Clear();

        // Sources are added in list order, so sources[i] plays layers[i].
        foreach (AudioClip ac in layers)
        {
            sources.Add(gameObject.AddComponent<AudioSource>());
            int last = sources.Count - 1;
            sources[last].clip = ac;
            sources[last].loop = true;
            // start muted, they will fade in later
            sources[last].volume = 0.0f;
            sources[last].Play();
        }

    }

    public static void SetIntensity(int intensity)
    {
        intensityLevel = intensity;
    }

	// Update is called once per frame
	void Update () {


	    if (intensityLevel == 0)
		{
			// just play whatever the first source is
			fadeIn(0, Time.deltaTime * fadeSpeed); 
			fadeOut(1, Time.deltaTime* fadeSpeed ); 
	        fadeOut(2, Time.deltaTime* fadeSpeed ); 
            // The faded value is replaced each frame by the options volume mapped from 0-100 to
            // 0-1, e.g. 80 gives 0.8.
            sources[0].volume = SoundOptionsMenu.musicVolume / 100.0f;
		}
		else
		{
	        fadeOut(0, Time.deltaTime * fadeSpeed); 
            fadeIn(1, Time.deltaTime* fadeSpeed ); 
            fadeOut(2, Time.deltaTime* fadeSpeed ); 
            if (sources.Count > 1)
              sources[1].volume = SoundOptionsMenu.musicVolume / 100.0f;
		}
	
	}
}
