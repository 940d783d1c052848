/*
 * Builds one stair step out of coloured parts and moves it down and toward negative z each frame
 * until it passes z -5, where it destroys itself. On Start it picks a list of colour indices, then
 * spawns one part per index, one unit apart along x, with side and upper materials taken from
 * GameManager. It subscribes to GameManager.OnGameOver to stop moving and unsubscribes when
 * destroyed.
 */
using UnityEngine;

public class Stair : MonoBehaviour
{
    /// <summary>
    /// Indices into GameManager's SideColorList and UpperColorList, one per part, from left to
    /// right.
    /// </summary>
    public int[] ColorList { get; private set; }

    /// <summary>
    ///  階段パーツ
    ///  各階段はこれを複製して作る
    /// </summary>
    [SerializeField]
    GameObject stairPartsPrefab;

    /// <summary>ゲーム全体を制御するスクリプト</summary>
    GameManager gameManagerSc;

    /// <summary>最初の階段が被らないようにするためのチェック </summary>
    public bool isFirstStairs = false;

    [SerializeField]
    bool isBlank = false;

    //ゲームがオーバーしたかどうか
    bool isGameOver;


    private void Awake()
    {
        // Looked up in Awake so that Start, Update and OnDestroy can use it.
        gameManagerSc = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        //ゲームオーバーした時の処理を登録する
        gameManagerSc.OnGameOver += GameOver;

        //階段に割り振る
        MakeColorList();

        //色配列の中の数だけループ
        for (int i = 0; i < ColorList.Length; i++)
        {
            //プレハブを生成して、
            //生成されたオブジェクトのMaterialを一致する色に変える
            var stairParts =
                Instantiate(stairPartsPrefab, transform.position + new Vector3(i, 0, 0), Quaternion.identity, transform);
            stairParts.GetComponent<Renderer>().materials =
                new Material[] { gameManagerSc.SideColorList[ColorList[i]], gameManagerSc.UpperColorList[ColorList[i]] };
        }

    }

    void GameOver()
    {
        isGameOver = true;
    }

    private void OnDestroy()
    {
        // Without removing the handler, the GameManager event would keep calling into this
        // destroyed stair.
        gameManagerSc.OnGameOver -= GameOver;
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
        {
            return;
        }

        //降りてくる処理
        transform.position += new Vector3(0, -0.5f, -1.5f) * Time.deltaTime * gameManagerSc.GameSpeed;
        //Z座標が一定以下に行ったら対象の階段を破棄
        if (transform.position.z < -5)
        {
            // At GameSpeed 1, z falls by 1.5 per second, so a stair starting at z 10 is removed
            // after 10 seconds.
            Destroy(gameObject);
        }

    }

    Color ColorCodeToColor(string colorCode)
    {
        Color _color = new Color();
        if (!ColorUtility.TryParseHtmlString(colorCode, out _color))
        {
            Debug.LogWarning("Unknown color code... " + colorCode);
        }

        return _color;
    }


    //階段に割り振る
    public void MakeColorList()
    {
        //空白
        if (isBlank)
        {
            // Random.Range with int arguments returns 0, 1 or 2; one slot is forced to the
            // player's colour, and the shuffle moves it to a random part.
            ColorList = new int[]
                { gameManagerSc.PlayerColorNum, Random.Range(0, 3), Random.Range(0,3)};
            ColorList = Tool.Shuffle(ColorList);
            return;
        }

        //通常階段
        if (!isFirstStairs)
        {
            ColorList = new int[]
                { gameManagerSc.PlayerColorNum, Random.Range(0, 3), Random.Range(0,3), Random.Range(0,3), Random.Range(0,3)};
            ColorList = Tool.Shuffle(ColorList);
        }
        //最初の階段ならすべてプレイヤー色に
        else
        {
            // isFirstStairs must be set before Start, since this list is built there.
            ColorList = new int[]
                { gameManagerSc.PlayerColorNum, gameManagerSc.PlayerColorNum, gameManagerSc.PlayerColorNum, gameManagerSc.PlayerColorNum, gameManagerSc.PlayerColorNum };
        }
    }
}
