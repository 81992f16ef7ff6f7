using System;
using UnityEngine;

/// <summary>
/// Fixed game data: the levels of each mode, the cell colours and the skin sprites.
/// </summary>
public class GlobaleData {

    //格子颜色, 0 是黑色
    private static Color[] cellColors = { Color.black, Color.white };

    //某个模式的所有关卡, 一行一关 "size#k1,k2,...,"
    public static string[] GetPassArr(GameMode mode)
    {
        TextAsset asset = Resources.Load<TextAsset>(mode.ToString());
        return asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    //关卡总数
    public static int GetTotalPassSize(GameMode mode)
    {
        return GetPassArr(mode).Length;
    }

    public static Color GetColorBuyCellType(int index)
    {
        return cellColors[index];
    }

    //皮肤图片, -1 是未解锁的图标
    public static Sprite GetBgIcon(int id)
    {
        if (id == -1)
        {
            return Resources.Load<Sprite>("bg/lock");
        }
        return Resources.Load<Sprite>("bg/bg_" + id);
    }
}
