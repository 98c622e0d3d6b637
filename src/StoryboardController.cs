using UnityEngine;
using System.Collections;

/// <summary>
/// Storyboard controller.
/// </summary>
public class StoryboardController : MonoBehaviour
{
	/// <summary>
	/// The animation.
	/// </summary>
#pragma warning disable
	[SerializeField]
	SkeletonAnimation animation;

#pragma warning disable
	[SerializeField]
	AudioSource bgm;

    bool playedOpening;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
        // Cached at start, so finishing the animation this session does not enable skipping until
        // the scene reloads.
        this.playedOpening = GameSaveManager.PlayedOpening;
		
        // Any track completion ends the scene; no track or loop filter is applied.
        this.animation.state.Complete += HandleSpineAnimationComplete;
		
        this.StartCoroutine (this.PlayStoryboardAnimation ());
	}
	
    /// <summary>
    /// Taps to skip. Jumps into the Menu scene if the opening has been played before.
	/// </summary>
    public void TapToSkip ()
    {
        // The first viewing cannot be skipped.
        if (this.playedOpening)
            Application.LoadLevel ("Menu");
    }
    
    #region callback
    /// <summary>
	/// Handles the spine animation complete.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="trackIndex">Track index.</param>
	/// <param name="loopCount">Loop count.</param>
    void HandleSpineAnimationComplete (Spine.AnimationState state, int trackIndex, int loopCount)
    {  
        // Saved before leaving, so the next run allows skipping.
        GameSaveManager.PlayedOpening = true;
        if (GameSaveManager.PlayedFromOption)
        {
            // The flag is cleared so a later normal start goes to Title.
            GameSaveManager.PlayedFromOption = false;
            Application.LoadLevel("Menu"); // Load Directly after Option
        }
        else
        {
            Application.LoadLevel("Title"); // Load title when first entering game
        }
    }
    #endregion

    #region coroutine
	/// <summary>
	/// Plays the storyboard animation.
	/// 
	/// Delay 0.5f: Avoid from too bright, caused from solid black texture
	/// 
/// </summary>
/// <returns>The storyboard animation.</returns>
	private IEnumerator PlayStoryboardAnimation ()
	{			
		// The animation is expected to start disabled in the scene, otherwise it would play before
		// this delay.
		yield return new WaitForSeconds (0.5f);
		
		this.animation.enabled = true;  // For Story Board Animation
				
		this.bgm.Play (); // For Story Sound
	}
	#endregion
}
