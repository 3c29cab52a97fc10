/*
 * Plays the menu's click sound. Awake stores the newest instance in the static Instance, through
 * which the menus call Click.
 */
using UnityEngine;

/// <summary>
/// The menu's sounds.
/// </summary>
public class GameEngineAudio : MonoBehaviour
{
    public static GameEngineAudio Instance;

    public AudioSource audioSource;
    public AudioClip clipClick;

    void Awake()
    {
        Instance = this;
    }

    public void Click()
    {
        audioSource.PlayOneShot(clipClick);
    }
}
