/*
 * Builds a serializable consumable record from one stats sheet row, adding the quantity the player
 * owns.
 */
using System;

[Serializable]
public class Consumables
{
    public string id;
    public string name;
    public ConsumablesType type;
    public float value;
    public string desc;
    public int cost;
    public string icon;
    
    public int qty;

    public Consumables(string _id, GoogleFu.ConsumablesStatsRow _row, int _qty)
    {
        this.id = _id;
        this.name = _row._NAME;
        // Enum.Parse throws if the row's type text names no ConsumablesType member.
        this.type = (ConsumablesType)Enum.Parse(typeof(ConsumablesType), _row._TYPE);
        this.value = _row._VALUE;
        this.cost = _row._COST;
        this.desc = _row._DESCRIPTION;
        this.icon = _row._ICON;

        this.qty = _qty;
    }
}
