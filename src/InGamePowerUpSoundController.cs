using UnityEngine;

/// <summary>
/// Sound holder beside InGamePowerupsController; the pick-up sounds themselves are played by
/// InGameManager through AudioManager.
/// </summary>
public class InGamePowerUpSoundController : MonoBehaviour
{
}
