using UnityEngine;

public class PlayerAnim : MonoBehaviour
{
    [SerializeField] private GameManager gameManagerSc;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called by an animation event, which is why it has no callers in code.
    /// </summary>
    private void CallTouchToStair()
    {
        GetComponentInChildren<Player>().TouchToStair();
    }
}
