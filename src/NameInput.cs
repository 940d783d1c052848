/*
 * Saves a player name typed into an input field and refreshes the ranking, then closes the panel
 * whether or not a name was entered.
 */
using UnityEngine;
using TMPro;

public class NameInput : MonoBehaviour
{
    [SerializeField] private GameObject _nameInputPanel;
    [SerializeField] private TMP_InputField _tmpInputField;
    public void ChangeName()
    {
        if(_tmpInputField.text.Length != 0)
        {
            // Keeps at most the first five characters, so "ABCDEFG" is saved as "ABCDE".
            string subName = _tmpInputField.text.Substring(0, Mathf.Clamp(_tmpInputField.text.Length, 0, 5));
            Tool.SaveName(subName);
            GameObject.FindGameObjectWithTag("RankingManager").GetComponent<Ranking>().UpdateData();
        }
        CloseInputpanel();
    }

    public void CloseInputpanel()
    {
        Destroy(_nameInputPanel);
    }
}
