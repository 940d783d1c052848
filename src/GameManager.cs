/*
 * Holds the run's shared state for either the title demo or actual play. Awake restores a
 * continued run from TmpData or picks new colours and speed, and Start lays out the first stairs.
 * Player then calls LevelUp and SpawnStair on each matching landing, and GameOver on a miss or
 * fall. Other components read PlayerColorNum, the colour lists and GameSpeed in their Start, so
 * InitValue runs in Awake.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject _stairPrefab;
    [SerializeField] private GameObject _leftBlankStairPrefab;
    [SerializeField] private GameObject _rightBlankStairPrefab;
    [SerializeField] private GameObject _nameChangePanelPrefab;
    [SerializeField] private GameObject _gameOverPanel;
    [SerializeField] private GameObject _howToUI;
    [SerializeField] private GameObject _continueButton;
    [SerializeField] private GameObject _noContinueButton;
    [SerializeField] private GameObject _returnButton;
    [SerializeField] private Ranking _ranking;
    [SerializeField] private Animator _playerAnim;
    private AdManager _adManager;
    private TmpData _tmpData;

    [SerializeField] private TextMeshProUGUI highScoreTMPU;
    [SerializeField] private TextMeshProUGUI gameScoreTMPU;
    private GameObject _rankingPanel;

    public int PlayerColorNum { get; private set; }
    [SerializeField] private Material[] _playerMaterial = new Material[0];

    [SerializeField] private Material[] _upperMaterial = new Material[0];
    [SerializeField] private Material[] _sideMaterial = new Material[0];
    /// <summary>
    /// Each list holds three materials, indexed by the same colour number 0 to 2 used by
    /// PlayerColorNum and by stair ColorList entries.
    /// </summary>
    [System.NonSerialized] public Material[] UpperColorList = new Material[0];
    [System.NonSerialized] public Material[] SideColorList = new Material[0];
    [System.NonSerialized] public Material[] PlayerColorList = new Material[0];
    public float GameSpeed { get; private set; }
    private int _gameScore;
    [SerializeField] private bool _isTitle; 
    private bool _isContinue;
    /// <summary>
    /// Percent chance, out of 100, that SpawnStair places a stair with a gap.
    /// </summary>
    private int _blankProb;

    public delegate void GameOverHandler();
    public event GameOverHandler OnGameOver;

    private void Awake()
    {
        // On the title scene, if no "userKey" save entry exists, ranking data is registered before
        // anything else.
        if (!ES2.Exists("userKey") && _isTitle)
        {
            _ranking.FirstRegistData();
        }

        _tmpData = GameObject.FindGameObjectWithTag("TmpData").GetComponent<TmpData>();
        InitValue();
    }

    void Start()
    {
        _adManager = GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdManager>();
        InitStair();
    }

    private void InitValue()
    {
        // A continue restores the saved run and clears the flag, so a later load starts fresh.
        if (_tmpData != null && _tmpData.IsContinue)
        {
            _tmpData.IsContinue = false;
            _isContinue = true;
            PlayerColorNum = _tmpData.TmpPlayerColorNum;
            UpperColorList = _tmpData.TmpUpperColorList;
            SideColorList = _tmpData.TmpSideColorList;
            PlayerColorList = _tmpData.TmpPlayerColorList;
            ChangeGameSpeed(_tmpData.TmpGameSpeed, false);
            _blankProb = _tmpData.TmpBlankProb;
            _gameScore = _tmpData.TmpGameScore;
            gameScoreTMPU.SetText(_gameScore.ToString());
        }
        else
        {
            PlayerColorNum = Random.Range(0, 3);
            // Shuffling seven indices and taking the first three gives three distinct colours out
            // of seven, so each material array needs at least seven entries.
            int[] randomColorList = Tool.Shuffle(new int[] { 0, 1, 2, 3, 4, 5, 6});

            UpperColorList = new Material[] { _upperMaterial[randomColorList[0]], _upperMaterial[randomColorList[1]], _upperMaterial[randomColorList[2]] };
            SideColorList = new Material[] { _sideMaterial[randomColorList[0]], _sideMaterial[randomColorList[1]], _sideMaterial[randomColorList[2]] };
            PlayerColorList = new Material[] { _playerMaterial[randomColorList[0]], _playerMaterial[randomColorList[1]], _playerMaterial[randomColorList[2]] };
            
            if (_isTitle)
            {
                _tmpData.IsContinue = false;
                ChangeGameSpeed(Random.Range(1f, 3f), false);
                highScoreTMPU.SetText(Tool.LoadHighScore().ToString());
            }
            else
            {
                ChangeGameSpeed(1, false);

            }
            _blankProb = 20;
        }
    }

    private void InitStair()
    {
        for (int i = 0; i < 11; i++)
        {
            GameObject stair = Instantiate(_stairPrefab, new Vector3(0, i * 0.5f, i * 1.5f), Quaternion.identity);

            // Stairs are 0.5 up and 1.5 forward apart, so the last of the eleven sits at y 5, z
            // 15; isFirstStairs is set on the first five, or on all of them on the title or after
            // a continue.
            if(i < 5 || _isTitle || _isContinue)
            {
                stair.GetComponent<Stair>().isFirstStairs = true;
            }
        }
    }

    public void SpawnStair()
    {
        if (!_isTitle)
        {
            int t = Random.Range(0, 100);
            // With _blankProb at 20, t from 0 to 79 spawns a full stair, and t from 80 to 99 picks
            // a left or right gap stair with equal odds.
            if (t < 100 - _blankProb)
            {
                Instantiate(_stairPrefab, new Vector3(0, 5.25f, 15.75f), Quaternion.identity);
            }
            else
            {
                int i = Random.Range(0, 2);
                if (i == 0)
                {
                    Instantiate(_leftBlankStairPrefab, new Vector3(0 + 2, 5.25f, 15.75f), Quaternion.identity);
                }
                else
                {
                    Instantiate(_rightBlankStairPrefab, new Vector3(0, 5.25f, 15.75f), Quaternion.identity);
                }

            }
        }
        else
        {
            GameObject stair = Instantiate(_stairPrefab, new Vector3(0, 5.25f, 15.75f), Quaternion.identity);
            stair.GetComponent<Stair>().isFirstStairs = true;
        }
    }

    public void GameOver()
    {
        if (_howToUI != null)
        {
            Destroy(_howToUI);
        }
        OnGameOver();

        // The high score and the ranking update only when this run beats the stored score.
        if (Tool.LoadHighScore() < _gameScore)
        {
            Tool.SaveHighScore(_gameScore);
            _ranking.UpdateData();
        }

        // A run that has already continued once gets only the return button, so each run can
        // continue at most once.
        if (_isContinue)
        {
            _gameOverPanel.SetActive(true);
            _continueButton.SetActive(false);
            _noContinueButton.SetActive(false);
            _returnButton.SetActive(true);
        }
        else
        {
            _gameOverPanel.SetActive(true);
        }
        
        highScoreTMPU.SetText(Tool.LoadHighScore().ToString());
    }

    /// <summary>
    /// Snapshots the run into TmpData before the rewarded ad; when that ad closes, AdManager loads
    /// "Game" and InitValue restores the snapshot.
    /// </summary>
    public void DoContinue()
    {
        _tmpData.IsContinue = true;
        _tmpData.TmpBlankProb = _blankProb;
        _tmpData.TmpGameScore = _gameScore;
        _tmpData.TmpGameSpeed = GameSpeed;
        _tmpData.TmpPlayerColorNum = PlayerColorNum;
        _tmpData.TmpUpperColorList = UpperColorList;
        _tmpData.TmpSideColorList = SideColorList; 
        _tmpData.TmpPlayerColorList = PlayerColorList;

        _adManager.ShowVideoAd();
    }

    /// <summary>
    /// When this interstitial closes, AdManager loads "Title".
    /// </summary>
    public void DontContinue()
    {
        _adManager.ShowPreloadedInterAd();
    }

    public void LevelUp()
    {
        if (_isTitle)
        {
            return;
        }

        _gameScore++;
        gameScoreTMPU.SetText(_gameScore.ToString());

        // Only the first matching stage applies per point. Starting from speed 1, adding 0.02 a
        // point reaches 2 after about 50 points. Then _blankProb rises from 20 to 34, speed climbs
        // by 0.01 to 2.5, _blankProb rises to 51, and speed climbs to 3. After that, speed grows
        // by 0.005 per point.
        if (GameSpeed < 2)
        {
            ChangeGameSpeed(0.02f);
        }
        else if (_blankProb <= 33)
        {
            _blankProb++;
        }
        else if (GameSpeed < 2.5)
        {
            ChangeGameSpeed(0.01f);
        }
        else if (_blankProb <= 50)
        {
            _blankProb++;
        }
        else if (GameSpeed < 3)
        {
            ChangeGameSpeed(0.01f);
        }
        else if (_blankProb <= 50)
        {
            _blankProb++;
        }
        else
        {
            ChangeGameSpeed(0.005f);
        }
    }

    /// <summary>
    /// With isDiff true the value is added to the current speed, and with false it replaces it; the
    /// Animator's GameSpeed parameter is kept in step either way.
    /// </summary>
    private void ChangeGameSpeed(float value, bool isDiff = true)
    {
        if (isDiff)
        {
            GameSpeed += value;
        }
        else
        {
            GameSpeed = value;
        }
        _playerAnim.SetFloat("GameSpeed", GameSpeed);
    }

    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void SetRankingPanel(GameObject rankingPanelPrefab)
    { 
        Instantiate(rankingPanelPrefab, GameObject.FindGameObjectWithTag("MainCanvas").transform);
    }

    public void CreateChangeNamePanel()
    {
        Instantiate(_nameChangePanelPrefab, GameObject.FindGameObjectWithTag("MainCanvas").transform);
    }
}
