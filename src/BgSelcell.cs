/*
 * One slot in the skin panel. InitInfo looks up its image and child objects, and UpdateCellState
 * redraws the slot from the isUnLock and isSel flags that BgHandleUI sets. Clicks are passed back
 * to BgHandleUI.SelBgCellEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgSelcell : MonoBehaviour {
    private Image iconImg;
    private Image wenhao;
    private Text destext;
    private Image selImg;

    public bool isSel = false;

    public bool isUnLock = false;

    public int iconId;

    public void InitInfo()
    {
        iconImg = GetComponent<Image>();
        wenhao = transform.Find("wenhao").GetComponent<Image>();
        destext = transform.Find("text").GetComponent<Text>();
        selImg = transform.Find("sel").GetComponent<Image>();
    }

    public void SetIsunLock(bool b)
    {
        isUnLock = b;
    }

    public void UpdateCellState()
    {
       // A locked slot shows the generic icon (id -1) with the question-mark and description
       // children, and never the selection marker, even when isSel is set.
       if (!isUnLock)
        {
            //未解锁状态
            Sprite sp = GlobaleData.GetBgIcon(-1);
            iconImg.sprite = sp;

            wenhao.gameObject.SetActive(true);
            destext.gameObject.SetActive(true);

            selImg.gameObject.SetActive(false);

        }
        else
        {
            Sprite sp = GlobaleData.GetBgIcon(iconId);
            iconImg.sprite = sp;

            wenhao.gameObject.SetActive(false);
            destext.gameObject.SetActive(false);

            selImg.gameObject.SetActive(false);
            if (isSel)
            {
                 selImg.gameObject.SetActive(true);
            }

        }
    }

    //点击坑
    public void CellTouchEvent()
    {
        Game.Instance.BgHandelUI.SelBgCellEvent(this);
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
