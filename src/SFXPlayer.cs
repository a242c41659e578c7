/*
 * Registers itself with the game manager on Awake and plays its object's AudioSource when asked.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    AudioSource sfx;

    void Awake()
    {
        sfx = GetComponent<AudioSource>();
        GameManager.Instance.sfxPlayer = this;
    }

    public void playSFX()
    {
        sfx.Play();
    }


}
