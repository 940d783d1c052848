/*
 * Moves the player sideways by drag. When TouchToStair runs, through PlayerAnim.CallTouchToStair,
 * it checks the colour of the stair part below: a match scores and spawns a stair, while a
 * mismatch or no stair ends the run. After OnGameOver the player ignores input and removes its
 * parent once it falls below y -10.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private GameManager gameManagerSc;
    [SerializeField] private AudioManager audioManagerSc;
    [SerializeField] private GameObject shadow;
    [SerializeField] private Animator playerAnim; 

    private float inputPosX;
    private bool isGameOver;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerSc.OnGameOver += () =>
        {
            isGameOver = true;
        };

        // Relies on GameManager.Awake having already filled PlayerColorList.
        GetComponent<Renderer>().material = gameManagerSc.PlayerColorList[gameManagerSc.PlayerColorNum];
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
        {
            if(transform.position.y < -10)
            {
                Destroy(transform.parent.gameObject);
            }

            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            inputPosX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButton(0))
        {
            var deltaX = Input.mousePosition.x - inputPosX;
            // A drag across the full screen width moves the player 6 units, and the result is
            // clamped to x 0.5 to 4.5.
            var diff = 6 * deltaX / Screen.width; 
            float posX = diff + this.transform.position.x;

            transform.position = new Vector3(Mathf.Clamp(posX, 0.5f, 4.5f), transform.position.y, transform.position.z);

            inputPosX = Input.mousePosition.x;
        }
    }
    public void TouchToStair()
    {
        if (isGameOver)
        {
            return;
        }

        RaycastHit hit;

        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
        {
            Stair stairSc = hit.collider.gameObject.GetComponent<Stair>();
            // Turns the player's x offset from the stair into a part index: for a stair at x 0, x
            // 0.5 or 1 gives ceil(x) - 1 = 0, and x 2.3 gives 3 - 1 = 2.
            int ColorNum = Mathf.CeilToInt(transform.position.x - stairSc.transform.position.x) - 1;

            if (gameManagerSc.PlayerColorNum == stairSc.ColorList[ColorNum])
            {
                audioManagerSc.SEOverPlay("Bounce");
                gameManagerSc.LevelUp();
                gameManagerSc.SpawnStair();
            }
            else
            {
                Debug.Log("GAME OVER");
                // Reparents the player's parent to the stair that was hit, so the player moves
                // along with that stair.
                transform.parent.parent = hit.transform;
                playerAnim.enabled = false;
                audioManagerSc.SEOverPlay("GameOver");
                gameManagerSc.GameOver();
            }
        }
        else
        {
            // With nothing below, the drop animation plays and the shadow is hidden before the
            // game-over call.
            playerAnim.SetTrigger("isDrop");
            shadow.SetActive(false); 
            gameManagerSc.GameOver();
        }
    }

    Color ColorCodeToColor(string colorCode)
    {
        //"#6f2cffff"
        Color color = new Color();

        if (!ColorUtility.TryParseHtmlString(colorCode, out color))
        {
            Debug.LogWarning("Unknown color code... " + colorCode);
        }

        return color;
    }
}
