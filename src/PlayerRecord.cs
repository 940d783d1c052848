/*
 * Fills one ranking row: Init places the row on its parent board by display order and writes the
 * rank, name and score into its three text fields.
 */
using UnityEngine;
using TMPro;

public class PlayerRecord : MonoBehaviour
{
    /// <summary>ランキング順位のテキスト</summary>
    [SerializeField]
    TextMeshProUGUI _rankTMProUGUI;
    /// <summary>名前のテキスト</summary>
    [SerializeField]
    TextMeshProUGUI _nameTMProUGUI;
    /// <summary>ハイスコアのテキスト</summary>
    [SerializeField]
    TextMeshProUGUI _scoreTMProUGUI;

    /// <summary>
    /// order sets the height as y = 225 - 75 * order, so order 1 sits at 150 and order 6 at -225.
    /// </summary>
    public void Init(int order, int pRank, string pName, int pScore)
    {
        //表示位置の変更
        GetComponent<RectTransform>().localPosition = new Vector3(0, 225 - (75 * order), 0);
        //順位テキスト変更
        _rankTMProUGUI.SetText(pRank.ToString());
        //名前テキスト変更
        _nameTMProUGUI.SetText(pName);
        //ハイスコアテキスト変更
        _scoreTMProUGUI.SetText(pScore.ToString());
    }
}
