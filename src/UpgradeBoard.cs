/*
 * Drives a board of upgrade and consumable buttons: the Set methods fill the first slots from the
 * given lists and lock the rest, and the Update methods refresh single slots. OnEnable builds one
 * click delegate per button and OnDisable removes those same delegates, so the delegate arrays
 * exist only after OnEnable has run. Clicking an upgrade selects it, moves the selector sprite
 * onto it and raises OnClickUpgrades; clicking a consumable clears the upgrade selection, hides
 * the selector and raises OnClickConsumables, each with the slot index.
 */
using UnityEngine;

public class UpgradeBoard : UIBoard 
{
    [SerializeField]
    UpsButton[] btn_upgrades;

    [SerializeField]
    ConsButton[] btn_consumables;

    [SerializeField]
    UISprite selector;
        
    public event GameDelegate.IntDelegate OnClickUpgrades;
    public event GameDelegate.IntDelegate OnClickConsumables;

    EventDelegate[] upgradesDelegateList;
    EventDelegate[] consumablesDelegateList;

    /// <summary>
    /// -1 means nothing of that kind is selected.
    /// </summary>
    int lastSelectUpgs = -1;
    int lastSelectCons = -1;

    public void SetUpgradesButtons(Upgrades[] upgradesList)
    {
        for (int i = 0; i < btn_upgrades.Length; i++)
        {
            if (i < upgradesList.Length)
            {
                btn_upgrades[i].gameObject.SetActive(true);
                UpdateUpgradesButtons(upgradesList[i], i);
            }
            else
            {
                // Slots past the end of the list are locked rather than hidden.
                btn_upgrades[i].Lock(true);
            }
        }
    }

    public void UpdateUpgradesButtons(Upgrades upgrades, int btnIdx)
    {
        btn_upgrades[btnIdx].SetButton(upgrades.icon, upgrades.level);        
    }

    public void SetConsumablesButtons(Consumables[] consumablesList)
    {
        // Bit i of this mask holds consumable i's state: with all = 5, binary 101, slots 0 and 2
        // are on and slot 1 is off.
        int all = GameSaveManager.GetConsumablesStates();

        for (int i = 0; i < btn_consumables.Length; i++)
        {
            if (i < consumablesList.Length)
            {
                btn_consumables[i].gameObject.SetActive(true);

                bool state = ((all >> i) & 1) == 1;
                UpdateConsumablesButton(consumablesList[i], i, state);
            }
            else
            {
                btn_consumables[i].Lock(true);
            }
        }
    }

    public void UpdateConsumablesButton(Consumables consumables, int btnIdx)
    {
        // Looks the state up by consumable type rather than by slot bit.
        bool state = GameSaveManager.GetConsumablesState(consumables.type);
        UpdateConsumablesButton(consumables, btnIdx, state);
    }

    public void UpdateConsumablesButton(Consumables consumables, int btnIdx, bool state)
    {
        btn_consumables[btnIdx].SetButton(consumables.icon, consumables.cost, state);        
    }

    public void UpdateConsumablesButtonState(int btnIdx, bool state)
    {
        btn_consumables[btnIdx].UseCons(state);
    }

	void OnEnable()
    {
        upgradesDelegateList = new EventDelegate[btn_upgrades.Length];
        for (int i = 0; i < btn_upgrades.Length; i++)
        {
            // Copies the loop index so each closure keeps its own slot; capturing i directly would
            // give every delegate the final loop value.
            int idx = i;
            upgradesDelegateList[i] = new EventDelegate(() => 
            {
                SelectItem(true, idx);
                selector.enabled = true;
                selector.cachedTransform.position = btn_upgrades[idx].transform.position;
                
                if (OnClickUpgrades != null)
                {
                    OnClickUpgrades(idx);
                }
            });
            
            EventDelegate.Add(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);
        }

        consumablesDelegateList = new EventDelegate[btn_consumables.Length];
        for (int i = 0; i < btn_consumables.Length; i++)
        {
            int idx = i;
            consumablesDelegateList[i] = new EventDelegate(() => 
            {
                SelectItem(false, idx);
                selector.enabled = false;
                
                if (OnClickConsumables != null)
                {
                    OnClickConsumables(idx);
                }
            });
            
            EventDelegate.Add(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);
        }       
    }

    void OnDisable()
    {
        for (int i = 0; i < btn_upgrades.Length; i++)
        {
            // Removes the delegate instances stored by OnEnable, so clicks stop reaching this
            // board while it is disabled.
            EventDelegate.Remove(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);
        }

        for (int i = 0; i < btn_consumables.Length; i++)
        {
            EventDelegate.Remove(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);
        }
    }

    /// <summary>
    /// Clears the previous upgrade highlight and consumable index, then records the new choice;
    /// only upgrade buttons get a visual Select.
    /// </summary>
    public void SelectItem(bool isUpgs, int idx)
    {
        if (lastSelectUpgs > -1)
        {
            btn_upgrades[lastSelectUpgs].Unselect();            
            lastSelectUpgs = -1;            
        }

        if (lastSelectCons > -1)
        {
            lastSelectCons = -1;
        }

        if (isUpgs)
        {
            lastSelectUpgs = idx;            
            btn_upgrades[idx].Select();            
        }
        else 
        {
            lastSelectCons = idx;
        }
    }
}
