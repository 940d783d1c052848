/*
 * Static helpers: an array shuffle, plus ES2-backed load and save of the high score and the player
 * name, where each load writes a default value when its key is absent.
 */
using System;
using UnityEngine;

/// <summary>
/// 使いそうな関数なんか
/// </summary>
public static class Tool
{
    /// <summary>
    /// One generator shared by every Shuffle call.
    /// </summary>
    static System.Random random = new System.Random();

    /// <summary>
    /// シャッフル用拡張メソッド
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="array"></param>
    /// <returns></returns>
    public static T[] Shuffle<T>(this T[] array)
    {
        var length = array.Length;
        var shuffledArray = new T[length];
        // Works on a copy, so the caller's array is unchanged and the result must be reassigned,
        // as Stair does.
        Array.Copy(array, shuffledArray, length);

        // Fisher–Yates: each pass swaps slot i-1 with a random slot from 0 to i-1, since Next(i)
        // excludes i. For length 3, i runs 3 then 2. An empty or one-element array is returned
        // unchanged.
        for (int i = length; 1 < i; i--)
        {        // 後ろから要素を入れ替えるため、i=1になったら終了する
            int r = random.Next(i);

            // 入れ替える際、大小を気にせずに入れ替える。
            T tmp = shuffledArray[r];
            shuffledArray[r] = shuffledArray[i - 1];
            shuffledArray[i - 1] = tmp;
        }

        return shuffledArray;

    }

    /// <summary>
    /// HighScoreを読み込みます
    /// </summary>
    /// <returns></returns>
    public static int LoadHighScore()
    {
        //もしHighScoreを登録していなかったら
        if (!ES2.Exists("highScore"))
        {
            //0をHighScoreに登録して0を返す（おそらくここでしか呼ばない説）
            ES2.Save(0, "highScore");
            // Stores 0 so the key exists on later calls.
            return 0;
        }
        //登録してたら
        else
        {
            //HighScore返す
            return ES2.Load<int>("highScore");
        }
    }

    /// <summary>
    /// HighScoreを保存する
    /// </summary>
    /// <param name="score"></param>
    public static void SaveHighScore(int score)
    {
        //登録してあるHighScoreよりいかに今回記録したい値が下だったらそのまま処理を終了
        if (LoadHighScore() > score)
        {
            // Equal scores pass this check and are saved again; lower scores are ignored.
            return;
        }

        //いまのスコアを登録
        ES2.Save(score, "highScore");
    }

    /// <summary>
    /// 名前を読み込む
    /// </summary>
    /// <returns></returns>
    public static string LoadName()
    {
        //もし登録していなかったら名前を"GUEST"で登録して返す
        if (!ES2.Exists("name"))
        {
            //登録
            ES2.Save("GUEST", "name");
            // The default is saved, so later loads return GUEST from storage until SaveName
            // replaces it.
            return "GUEST";
        }
        //登録済みだったら登録済みの名前を返す
        else
        {
            return ES2.Load<string>("name");
        }
    }

    /// <summary>
    /// 名前を登録する
    /// </summary>
    /// <param name="name"></param>
    public static void SaveName(string name)
    {
        ES2.Save(name, "name");
    }
}
