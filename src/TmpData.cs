/*
 * Holds values that survive scene loads: the first instance is marked DontDestroyOnLoad, and any
 * later copy destroys itself, using a static flag.
 */
using UnityEngine;

public class TmpData : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps these public fields out of the Inspector and Unity serialization, so
    /// they start at their code defaults.
    /// </summary>
    [System.NonSerialized]
    public int TmpPlayerColorNum = -1;
    [System.NonSerialized]
    public Material[] TmpUpperColorList = { };
    [System.NonSerialized]
    public Material[] TmpSideColorList = { };
    [System.NonSerialized]
    public Material[] TmpPlayerColorList = { };
    [System.NonSerialized]
    public bool IsContinue = false;

    [System.NonSerialized]
    public float TmpGameSpeed;

    [System.NonSerialized]
    public int TmpBlankProb;

    [System.NonSerialized]
    public int TmpGameScore;

    static bool _created = false;

    void Awake()
    {
        if (!_created)
        {
            DontDestroyOnLoad(this.gameObject);
            _created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

}
