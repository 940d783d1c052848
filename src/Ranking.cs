/*
 * Keeps each player's name and high score in a Firebase Realtime Database under UserKey/<key>,
 * where the key is generated once and stored locally with ES2 as "userKey". FirstRegistData
 * creates the entry with a score of 0, and UpdateData rewrites Name and HighScore from the local
 * saves. GetTopsRank reads the five best scores and spawns one row per player on the object tagged
 * RankBoard. When the local player is not among those five, GetMyRank counts the entries at or
 * above the player's score and adds a sixth row. Each public method checks reachability first and
 * returns without touching the database when offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Firebase.Database;
using Firebase.Unity.Editor;

public class Ranking : MonoBehaviour
{
    /// <summary>ネット環境が悪い時のお知らせプレファブ</summary>
    [SerializeField]
    GameObject _errorTextPrefab;
    /// <summary>他プレイできのランキング</summary>
    [SerializeField]
    GameObject _otherPlayerRecordPrefab;
    /// <summary>自分のランキング</summary>
    [SerializeField]
    GameObject _ownPlayerRecordPrefab;

    /// <summary>
    /// Root of the database, set in Awake; every path used here starts from its UserKey child.
    /// </summary>
    DatabaseReference databaseRef;  //DBの参照場所を格納する
    private string key;             //UserKey

    /// <summary>ランキング上位5位内に自分がいるかどうか </summary>
    private bool _isDisplayOwn = false;


    /// <summary>
    /// Sets the database URL on the default Firebase app before taking the root reference, so the
    /// other methods must run after Awake.
    /// </summary>
    private void Awake()
    {
        //Dbの設定
        FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://YOUR-FIREBASE-PROJECT.firebaseio.com/");
        //Databaseを参照
        databaseRef = FirebaseDatabase.DefaultInstance.RootReference;
    }

    /// <summary>
    /// 初登録
    /// Databaseにnameとscoreを登録する
    /// </summary>
    public void FirstRegistData()
    {
        //ネット環境
        var isNetwork = (Application.internetReachability != NetworkReachability.NotReachable);
        //もしネットが繋がっていなかったら何もしないdayoー
        if (!isNetwork)
        {
            Debug.Log("Regist Error");
            return;
        }

        Debug.Log("Resist Data");

        //Keyを保存
        key = databaseRef.Child("UserKey").Push().Key;
        // Push().Key only generates a new unique child key; the entry itself is written by
        // SetRawJsonValueAsync below, and the local copy lets later sessions reuse it.
        ES2.Save(key, "userKey");

        //databaseに保存するデータ
        User dbSaveData = new User(Tool.LoadName(), 0);

        //dbSaveDataをJson形式に変換
        var json = JsonUtility.ToJson(dbSaveData);

        //UserKeyのパスにデータを登録
        databaseRef.Child("UserKey").Child(key).SetRawJsonValueAsync(json);
    }

    /// <summary>
    /// HighScoreを更新する
    /// </summary>
    public void UpdateData()
    {
        //ネット環境
        var isNetwork = (Application.internetReachability != NetworkReachability.NotReachable);
        //もしネットが繋がっていなかったら何もしないdayoー
        if (!isNetwork)
        {
            Debug.Log("Update Error");
            return;
        }

        Debug.Log("Update HighScore");

        //保存してあるKeyをとってくる（オフラインで起動して登録がまだなら、ここで登録する）
        if (!ES2.Exists("userKey"))
        {
            // Registration repeats the reachability check, which has just passed, so a key is
            // saved before it is loaded on the next line.
            FirstRegistData();
        }
        key = ES2.Load<string>("userKey");

        //指定したパスにデータをアゲアゲしますよ
        var child = databaseRef.Child("UserKey").Child(key);

        //Dictionaryに入れる
        Dictionary<string, object> d = new Dictionary<string, object>();
        // These key names match the User fields, so UpdateChildrenAsync replaces only these two
        // children of the player's entry and leaves any others in place.
        d.Add("Name", Tool.LoadName());
        d.Add("HighScore", Tool.LoadHighScore());

        //指定したパス以下のChild属性の情報を、refToChildに存在するものは上書き、存在しないものは新規登録
        child.UpdateChildrenAsync(d);
    }

    /// <summary>
    /// 登録内容を取得する
    /// Databaseをスナップショットして取ってくるから処理が重くなるかも。。。
    /// </summary>
    public void GetTopsRank()
    {
        //ネット環境
        var isNetwork = (Application.internetReachability != NetworkReachability.NotReachable);

        //ネットが繋がっていなかったらエラー分を表示する
        if (!isNetwork)
        {
            Debug.Log("Get Ranking Error");
            Instantiate(_errorTextPrefab, GameObject.FindGameObjectWithTag("RankBoard").transform);
            return;
        }

        //keyの取得（登録がまだなら、名前とHighScoreで登録する）
        if (!ES2.Exists("userKey"))
        {
            // Registering through UpdateData stores the current name and high score, so the
            // player's entry exists before the ranking is read.
            UpdateData();
        }
        key = ES2.Load<string>("userKey");
        //highScoreを基準に上位5人を取得
        databaseRef.Child("UserKey").OrderByChild("HighScore").LimitToLast(5).GetValueAsync().ContinueWith(task =>
        {
            //処理失敗
            if (task.IsFaulted)
            {
                Debug.Log("[Error] Can't HighScore Data.");
                Instantiate(_errorTextPrefab, GameObject.FindGameObjectWithTag("RankBoard").transform);
            }
            //処理成功
            //取ってきたデータを表示・保持させる
            else if (task.IsCompleted)
            {
                DataSnapshot dataSnapshot = task.Result;

                IEnumerable<DataSnapshot> data = dataSnapshot.Children;
                int rank = 1;
                // OrderByChild with LimitToLast(5) returns the five highest scores in ascending
                // order, so reversing them puts rank 1 first.
                foreach (var snapshot in data.Reverse())
                {
                    Debug.Log("Load...");

                    //名前
                    string name = snapshot.Child("Name").GetValue(true).ToString();
                    //ハイスコアを取得
                    int highScore = Convert.ToInt32(snapshot.Child("HighScore").GetValue(true));

                    //ユーザーのデータ
                    Debug.Log(name + ":" + highScore);
                    //keyと一致していなかったら自分以外
                    if (key != snapshot.Key)
                    {
                        //自分以外のデータを表示させる記録をつくる
                        GameObject playerMenu = Instantiate(_otherPlayerRecordPrefab, GameObject.FindGameObjectWithTag("RankBoard").transform);
                        // For the top rows, order and rank are equal, which places ranks 1 to 5 at
                        // y 150, 75, 0, -75 and -150.
                        playerMenu.GetComponent<PlayerRecord>().Init(rank, rank, name, highScore);
                    }
                    else
                    {
                        //自分のデータを表示させる記録をつくる
                        GameObject playerMenu = Instantiate(_ownPlayerRecordPrefab, GameObject.FindGameObjectWithTag("RankBoard").transform);
                        playerMenu.GetComponent<PlayerRecord>().Init(rank, rank, name, highScore);
                        // Marks that the player's row has been drawn, so the GetMyRank lookup
                        // below is skipped.
                        _isDisplayOwn = true;
                    }
                    rank++;
                }

                //自分がランキング上位5人にいなかったら
                if (!_isDisplayOwn)
                {
                    GetMyRank(Tool.LoadName(), Tool.LoadHighScore());
                }
            }
        });
    }

    /// <summary> 
    /// 自分より点数の高いプレイヤーの数を数える
    /// それプラス1が自分の順位となる 
    /// </summary> 
    /// <param name=" myName ">自分の名前</param> 
    /// <param name=" myHighScore ">自分のHighScore</param> 
    void GetMyRank(string myName, int myHighScore) { 
        databaseRef.Child("UserKey").OrderByChild("HighScore").StartAt(myHighScore).GetValueAsync().ContinueWith(task =>
        {
            //処理失敗
            if (task.IsFaulted)
            {
                Debug.Log("[Error] Can't HighScore Data.");
            }
            //処理成功
            //取ってきたデータを表示・保持させる
            else if (task.IsCompleted)
            {
                DataSnapshot dataSnapshot = task.Result;

                // StartAt(myHighScore) keeps the entries whose HighScore is at least myHighScore,
                // including the player's own entry, so the count is the rank directly. For
                // example, six higher scores plus the player's own give rank 7. Players tied on
                // the same score also count ahead.
                int rank = (int)dataSnapshot.ChildrenCount;
                Debug.Log(rank);


                //自分のデータを表示させる記録をつくる
                GameObject playerMenu = Instantiate(_ownPlayerRecordPrefab, GameObject.FindGameObjectWithTag("RankBoard").transform);
                // Display order 6 puts this row just below the five top rows, at y -225, whatever
                // its rank.
                playerMenu.GetComponent<PlayerRecord>().Init(6, rank, myName, myHighScore);
            }
        }); 
    }


}

/// <summary>
/// データベースに格納されるデータ
/// </summary>
public class User
{
    /// <summary>
    /// These field names become the JSON keys written by FirstRegistData and read back as the Name
    /// and HighScore children.
    /// </summary>
    public string Name;
    public int HighScore;

    //初期登録
    public User(string name, int score)
    {
        Name = name;
        HighScore = score;
    }
    //HighScore更新用
    public User(int score)
    {
        HighScore = score;
    }
}
