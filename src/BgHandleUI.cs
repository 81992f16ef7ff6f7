/*
 * Skin panel with 12 icon slots. Init instantiates the slots once, and UpdateCells refreshes each
 * slot's locked and selected flags from GameData and redraws it. A click selects an unlocked slot,
 * or remembers a locked one and requests a reward ad; UnLockBgIcon then unlocks the remembered
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgHandleUI : MonoBehaviour, IUIManager {
    
    [SerializeField]
    private BgSelcell iconPrefab;
    private int curClickIconId = 0; 
    [SerializeField]
    private GameObject bgCellRoot;

    /// <summary>
    /// The skin slots, by icon id.
    /// </summary>
    private BgSelcell[] bgIconArr = new BgSelcell[12];

    public void Init()
    {
        for (int i = 0; i < bgIconArr.Length; i++)
        {
            BgSelcell cell = UnityEngine.Object.Instantiate(iconPrefab, bgCellRoot.transform);
            bgIconArr[i] = cell;
            cell.iconId = i;
            cell.InitInfo();
        }
    }

    //更新坑位
    public void UpdateCells()
    {
        int selIconId = GameData.GetCurIconId();
        for (int i = 0; i < bgIconArr.Length; i++)
        {
            BgSelcell cell = bgIconArr[i];
            // A stored value of 1 means unlocked; any other value leaves the slot locked.
            int unLock = GameData.GetBgCellIsUnLock(i);
            cell.isUnLock = false;
            if (unLock == 1)
            {
                cell.isUnLock = true;
            }
            cell.isSel = false;
            if (i == selIconId)
            {
                cell.isSel = true;
            }
            cell.UpdateCellState();
        }
    }

    public void Show()
    {
        UpdateCells();
        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    //关闭点击
    public void CloseClick()
    {
        Hide();

        // Closing refreshes the play screen's icon so that a new choice shows there.
        Game.Instance.PlayUI.UpdateBgIcon();
    }

    //解锁皮肤
    public void UnLockBgIcon()
    {
        GameData.SetBgCellIsUnLock(curClickIconId,1);
        UpdateCells();
    }

    public bool IsShow() {
        return gameObject.activeSelf;
    }

    //点击
    public void SelBgCellEvent(BgSelcell cell) {
        if (!cell.isUnLock)
        {
            //解锁
            curClickIconId = cell.iconId;
            // The id is kept so that UnLockBgIcon knows which slot to open.
            AdsManager.Instance.PalyAds(AdsType.AdsType_csj_RewardVideo, 1);
        }
        else
        {
            GameData.SetCurIconId(cell.iconId);
            UpdateCells();
        }
    }
}
