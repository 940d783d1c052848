using UnityEngine;
using DG.Tweening;

public class CameraSetting : MonoBehaviour
{
    private GameManager gameManagerSc;
    private void Awake()
    {
        gameManagerSc = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Shakes the camera for one second with strength 1 when the game ends.
        gameManagerSc.OnGameOver += () =>
        {
            transform.DOShakePosition(1, 1, 10, 90, false, true);
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
