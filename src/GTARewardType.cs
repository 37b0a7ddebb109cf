/// <summary>
/// The reward a video button asks for; showVideoForReward stores it from its int argument.
/// </summary>
public enum GTARewardType
{
	videoRewardCoins,
	videoRewardCoinsDouble,
	unlockWeapon,
	unlockmissions,
	fullhealthresume
}
