using System;
using UnityEngine;

/// <summary>
/// The player's progress and skins, kept with PlayerPrefs, and the level data by index.
/// </summary>
public class GameData {

    //关卡数据, index 从 0 开始
    public static string GetPassInfo(GameMode mode, int index)
    {
        return GlobaleData.GetPassArr(mode)[index];
    }

    //已到达的最远关卡, 第一关总是可以玩
    public static int GetPoints(GameMode mode)
    {
        return PlayerPrefs.GetInt(mode + "_points", 1);
    }

    //到达某一关
    public static void CompletePoints(GameMode mode, int passId)
    {
        if (GetPoints(mode) < passId)
        {
            PlayerPrefs.SetInt(mode + "_points", passId);
        }
    }

    //打开所有关卡
    public static void OpenAll()
    {
        foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
        {
            CompletePoints(mode, GlobaleData.GetTotalPassSize(mode));
        }
    }

    public static int GetCurIconId()
    {
        return PlayerPrefs.GetInt("curIconId", 0);
    }

    public static void SetCurIconId(int id)
    {
        PlayerPrefs.SetInt("curIconId", id);
    }

    //1 是已解锁, 第 0 个皮肤一开始就解锁
    public static int GetBgCellIsUnLock(int id)
    {
        return PlayerPrefs.GetInt("bgCellUnLock_" + id, id == 0 ? 1 : 0);
    }

    public static void SetBgCellIsUnLock(int id, int flag)
    {
        PlayerPrefs.SetInt("bgCellUnLock_" + id, flag);
    }
}
