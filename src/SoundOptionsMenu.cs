/*
 * Draws the sound options page only while OptionsMenu.subMenu is Sound. It shows three 0–100
 * volume scrollbars in a centred 550-pixel area, a Default button that restores the preset values
 * and a Back button that returns to the root menu.
 */
using UnityEngine;

public class SoundOptionsMenu : MonoBehaviour
{
    private Vector2 scrollPosition = new Vector2(0, 0);

    private static float musicVolumeDefault = 65.0f;
    private static float soundVolumeDefault = 100.0f;
    private static float voiceVolumeDefault = 100.0f;

    /// <summary>
    /// Public statics keep the volumes outside any component instance, so they persist while this
    /// menu is hidden.
    /// </summary>
    public static float musicVolume = musicVolumeDefault;
    public static float soundVolume = soundVolumeDefault;
    public static float voiceVolume = voiceVolumeDefault;

    void Start()
    {
    }

    void Default()
    {
        musicVolume = musicVolumeDefault;
        soundVolume = soundVolumeDefault;
        voiceVolume = voiceVolumeDefault;
    }

    void OnGUI()
    {
        // Checked on every GUI event, so switching subMenu hides the page from the next OnGUI
        // call.
        if (OptionsMenu.subMenu != OptionsMenu.SubMenu.Sound)
        {
            return;
        }

        GUILayout.BeginArea(new Rect(Screen.width / 2 - 275, Screen.height / 2 - 275, 550, 550));

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();

                GUILayout.FlexibleSpace();

                GUILayout.BeginVertical("box");

                    scrollPosition = GUILayout.BeginScrollView(scrollPosition);

                        GUILayout.BeginVertical("box");

                            GUILayout.BeginHorizontal();
                                GUILayout.Label("Music Volume:", GUILayout.Width(100));
                                // Thumb size 0 over a 0–100 range makes this a plain slider whose
                                // value is the percentage.
                                musicVolume = GUILayout.HorizontalScrollbar(musicVolume, 0, 0, 100, GUILayout.Width(150));
                                // The cast truncates, so 65.9 displays as 65%.
                                GUILayout.Label((int)(musicVolume) + "%", GUILayout.Width(50));
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                                GUILayout.Label("Sound Volume:", GUILayout.Width(100));
                                soundVolume = GUILayout.HorizontalScrollbar(soundVolume, 0, 0, 100, GUILayout.Width(150));
                                GUILayout.Label((int)(soundVolume) + "%", GUILayout.Width(50));
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                                GUILayout.Label("Voice Volume:", GUILayout.Width(100));
                                voiceVolume = GUILayout.HorizontalScrollbar(voiceVolume, 0, 0, 100, GUILayout.Width(150));
                                GUILayout.Label((int)(voiceVolume) + "%", GUILayout.Width(50));
                            GUILayout.EndHorizontal();

                        GUILayout.EndVertical();
                    GUILayout.EndScrollView();

                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("Default", GUILayout.Width(100)))
                        Default();

                    GUILayout.FlexibleSpace();

                    if (GUILayout.Button("Back", GUILayout.Width(100)))
                        OptionsMenu.subMenu = OptionsMenu.SubMenu.Root;
                    GUILayout.EndHorizontal();

                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();
                
            GUILayout.FlexibleSpace();

        GUILayout.EndArea();
    }
}
