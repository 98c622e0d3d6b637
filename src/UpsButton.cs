/*
 * Displays one upgrade slot: icon, level number and a level bar whose sprite and fill follow the
 * level, plus select backgrounds and a locked state.
 */
using UnityEngine;

public class UpsButton : MonoBehaviour 
{
    public UIEventTrigger eventTrigger;
    public UISprite icon;
    public UISprite iconBG;
    public UISprite levelBG;
    public UILabel level;
    public string[] levelSpNames;
    
    public GameObject contentGroup;
    
    public UISprite sp_comingSoon;

    [SerializeField]
    string selectUpgsSpName;
    [SerializeField]
    string unselectUpgsSpName;

	public void SetButton(string iconName, int lvNum)
    {
        icon.spriteName = iconName;
        icon.MakePixelPerfect();

        // Caps the width at 80 and scales the height to keep the ratio: a 120x60 icon becomes
        // 80x40.
        if (icon.width > 80)
        {
            icon.height = 80 * icon.height / icon.width;
            icon.width = 80;
        }

        level.text = lvNum.ToString();
        // Levels come in tiers of five: level 7 gives tier 1 and fill (1 + 1) / 5 = 0.4; a tier
        // past the end of levelSpNames keeps the old sprite.
        int idx = (lvNum - 1) / 5;
        if (idx < levelSpNames.Length)
        {
            levelBG.spriteName = levelSpNames[idx];   
        }
        levelBG.fillAmount = ((lvNum - 1) % 5 + 1f) / 5f;
	}

    public void Unselect()
    {
        iconBG.spriteName = unselectUpgsSpName;
    }

    public void Select()
    {
        iconBG.spriteName = selectUpgsSpName;
    }

    public void Lock(bool lockBtn)
    {
        contentGroup.SetActive(!lockBtn);
        sp_comingSoon.enabled = lockBtn;
        collider.enabled = !lockBtn;
    }
}
