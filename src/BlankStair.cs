/*
 * Builds a row of three coloured stair parts and slides it down the slope every frame at the
 * shared game speed. It reads the materials and the speed from the GameManager it finds by tag.
 */
using UnityEngine;

public class BlankStair : MonoBehaviour
{
    [SerializeField] private GameObject stairPartsPrefab;
    public int[] ColorList { get; private set; }
    private GameManager gameManagerSc;

    private void Awake()
    {
        gameManagerSc = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // ColorList must exist before the loop, because each part's materials are picked by its
        // entry.
        MakeColorList();
        
        for (int i = 0; i < 3; i++)
        {
            GameObject stairPart = Instantiate(stairPartsPrefab, transform.position + new Vector3(i, 0, 0), Quaternion.identity, this.transform);
            stairPart.GetComponent<Renderer>().materials = new Material[] { gameManagerSc.SideColorList[ColorList[i]], gameManagerSc.UpperColorList[ColorList[i]] };
        }
    }

    // Update is called once per frame
    void Update()
    {
        // At GameSpeed 1 the row drops 0.5 and comes 1.5 closer per second, which is one stair
        // step as laid out by GameManager.InitStair.
        transform.position += new Vector3(0f, -0.5f, -1.5f) * Time.deltaTime * gameManagerSc.GameSpeed;
    }

    private Color ColorCodeToColor(string colorCode)
    {
        //"#6f2cffff"
        Color color = new Color();

        if (!ColorUtility.TryParseHtmlString(colorCode, out color))
        {
            Debug.LogWarning("Unknown color code... " + colorCode);
        }

        return color;
    }

    public void MakeColorList()
    {
        // The player's colour is included once, so after the shuffle at least one of the three
        // parts matches; the other two are random values from 0 to 2.
        ColorList = new int[]
        {
            gameManagerSc.PlayerColorNum,
            Random.Range(0, 3),
            Random.Range(0, 3)
        };

        ColorList = Tool.Shuffle(ColorList);
    }
}
