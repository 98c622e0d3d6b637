/*
 * Reads upgrade and consumable stats from sheet tables and tracks owned levels and quantities
 * through GameSaveManager. Upgrade rows are keyed by enum name plus a two-digit level, and
 * consumable rows by enum name alone.
 */
using UnityEngine;

public class PowerupsManager : MonoBehaviour {

    public GoogleFu.UpgradesStats upgradesStats = null;
    public GoogleFu.ConsumablesStats consumablesStats = null;
    public GoogleFu.InGamePupsStats inGamePupsStats = null;

    private string GetUpgradesID(UpgradesType type, int level)
    {
        // For example, type X at level 3 gives "X_03"; levels of 100 or more give three digits.
        return System.Enum.GetName(typeof(UpgradesType), type) + "_" + level.ToString("00");
    }

    public Upgrades GetUpgrades(UpgradesType type, int level) {
        string rowId = GetUpgradesID(type, level);
        GoogleFu.UpgradesStatsRow row = upgradesStats.GetRow(rowId);
        return new Upgrades(rowId, row);
    }
    public Upgrades GetUpgrades(UpgradesType type)
    {
        int level = GameSaveManager.GetUpgradesLevel(type);
        return GetUpgrades(type, level);
    }

    public int PurchaseUpgrades(UpgradesType type)
    {
        int level = GameSaveManager.GetUpgradesLevel(type);
		level ++;
		// Returns -1 without saving when the next level has no row, which caps the upgrade.
		if(!IsUpgradesDefined(type, level))
			return -1;
        GameSaveManager.SaveUpgradesLevel(type, level);
        FlurryManager.LogPowerupUpgraded (System.Enum.GetName(typeof(UpgradesType), type), level);
		return level;
	}
	
	public bool IsUpgradesDefined(UpgradesType type, int level)
	{
		string rowId = GetUpgradesID(type, level);
		// Checks the rowIds enum by name, so no table row is read.
		return System.Enum.IsDefined(typeof(GoogleFu.UpgradesStats.rowIds), rowId);
	}

    public Consumables GetConsumables(ConsumablesType type)
    {
        int qty = GameSaveManager.GetConsumablesQty(type);
        string rowId = System.Enum.GetName(typeof(ConsumablesType), type);
        GoogleFu.ConsumablesStatsRow row = consumablesStats.GetRow(rowId);
        return new Consumables(rowId, row, qty);
    }

    public int PurchaseConsumables(ConsumablesType type)
    {
        // No cost is charged here; the quantity only rises by one and is saved.
        int qty = GameSaveManager.GetConsumablesQty(type);
        qty ++;
        GameSaveManager.SaveConsumablesQty(type, qty);
		return qty;
    }
}
