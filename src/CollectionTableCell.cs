/*
 * Displays one collection entry: its reward amount and currency, an icon for each target
 * character, and a reward button. The button's state depends on whether every shown target is
 * collected and whether the reward was already claimed. SetupCell gathers the data from the
 * collection manager and save data, then passes the two flags to UpdateRewardBtn, which
 * CollectionPopup also calls directly after a claim.
 */
using UnityEngine;

public class CollectionTableCell : UIPopupTableCell {
    public UILabel lb_reward;
    public UISprite sp_currency;

    public UISprite sp_btnIcon;
    public UISprite[] pplIconList;

    GoogleFu.PeopleStatsRow[] pplDataList;
    bool collectAll;
    
    public void SetupCell(int idx, GoogleFu.CollectionStatsRow data)
    {
        base.SetupCell(idx);
        lb_reward.text = data._REWARDVAL.ToString();
        // Reward types other than COIN, COUPON and GEM leave the currency sprite unchanged.
        if (data._REWARDTYPE == "COIN")
        {
            sp_currency.spriteName = "UI_Coins";
            sp_currency.width = 48;
            sp_currency.height = 48;
        }
        else if (data._REWARDTYPE == "COUPON")
        {
            sp_currency.spriteName = "UI_Coupon";
            sp_currency.width = 48;
            sp_currency.height = 48;
        }
        else if (data._REWARDTYPE == "GEM")
        {
            sp_currency.spriteName = "UI_Gem";
            sp_currency.width = 48;
            sp_currency.height = 48;
        }
        // Targets are a comma-separated id list; the flags array is read at the same positions as
        // the stats rows.
        string[] ids = data._TARGETS.Split(',');
        pplDataList = GamePrepareManager.Instance.CollectionManager.GetPeopleStatsRows(ids);
        bool[] collectFlags = GamePrepareManager.Instance.CollectionManager.GetPeopleCollectFlags(ids);
        collectAll = true;
        // Only targets that fit in pplIconList are shown and counted, so collectAll ignores any
        // extra targets. Unused icon slots are hidden, and uncollected targets are drawn black.
        for (int i = 0; i < pplIconList.Length; i++)
        {
            if (i < pplDataList.Length)
            {
                pplIconList[i].cachedGameObject.SetActive(true);
                pplIconList[i].spriteName = pplDataList[i]._SKIN + "_icon";
                if (collectFlags[i])
                {
                    pplIconList[i].color = Color.white;
                }
                else
                {
                    collectAll = false;
                    pplIconList[i].color = Color.black;
                }
            }
            else
            {
                pplIconList[i].cachedGameObject.SetActive(false);
            }
        }
        UpdateRewardBtn(collectAll, GameSaveManager.GetCollectionRewardFlag(data._ID));
        sp_btnIcon.MakePixelPerfect();
    }

    /// <summary>
    /// Three states: collected and claimed shows the done icon with a greyed, disabled button;
    /// collected but unclaimed enables the button; anything else shows the locked icon with a
    /// disabled button.
    /// </summary>
    public void UpdateRewardBtn(bool collectAll, bool rewarded)
    {
        if (collectAll)
        {
            if (rewarded)
            {
                sp_btnIcon.spriteName = "UI_Icon_CollectionDone";
                btn_select.collider.enabled = false;
                btn_select.tweenTarget.GetComponent<UISprite>().spriteName = "UI_btn_generic_grey";
            }
            else
            {
                sp_btnIcon.spriteName = "UI_Icon_CollectionReady";
                btn_select.collider.enabled = true;
            }
        }
        else
        {
            sp_btnIcon.spriteName = "UI_Icon_CollectionLocked";
            btn_select.collider.enabled = false;
        }
        sp_btnIcon.MakePixelPerfect();
    }
}
