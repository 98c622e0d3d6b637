/// <summary>
/// Order fixed by MissionManager.missionTypeShortNames (RD, DO, JT, RK, DB, EP, CC, CS).
/// </summary>
public enum MissionType
{
	RunDistance = 0,
	DestroyObs = 1,
	JumpTime = 2,
	ReachKata = 3,
	DestroyBuilding = 4,
	EatPeople = 5,
	CollectCoins = 6,
	CollectSeeds = 7
}
