/// <summary>
/// Pre-run items. The value is both the bit in the saved consumable state and the consumable
/// button slot (InGameManager.UseItem reads bits 1, 2 and 4); names are the ConsumablesStats row ids.
/// </summary>
public enum ConsumablesType
{
	DASHSTART = 0,
	ADDLIFE = 1,
	PUPSEX = 2,
	RESURRECT = 3,
	EXTRAEXP = 4
}
