/*
 * Builds a serializable upgrade record from one stats sheet row: name, level, two effect values,
 * cost, description and icon, with the type parsed from the row's text.
 */
using System;

[Serializable]
public class Upgrades
{
    public string id;
    public string name;
    public UpgradesType type;    
    public int level;
    public float value1;
    public float value2;
    public string desc;
    public int upgradeCost;
    public string icon;

    public Upgrades(string _id, GoogleFu.UpgradesStatsRow _row)
    {
        this.id = _id;
        this.name = _row._NAME;
        // Enum.Parse throws when the text names no UpgradesType member.
        this.type = (UpgradesType)Enum.Parse(typeof(UpgradesType), _row._TYPE);
        this.level = _row._LEVEL;
        this.value1 = _row._VALUE1;
        this.value2 = _row._VALUE2;
        this.upgradeCost = _row._UPGRADECOST;
        this.desc = _row._DESCRIPTION;
        this.icon = _row._ICON;
    }
}
