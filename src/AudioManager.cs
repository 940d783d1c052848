/*
 * Plays one of two sound effects chosen by name, and any other name plays nothing; Player passes
 * "Bounce" on a colour match and "GameOver" on a miss.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] public AudioSource BounceSE;
    [SerializeField] public AudioSource GameOverSE;
    
    public void SEOverPlay(string seName)
    {
        if (seName == "Bounce")
        {
            BounceSE.Play();
        }
        else if (seName == "GameOver")
        {
            GameOverSE.Play();
        }

    }
}
