/*
 * Fills one leaderboard row from a rank and a dictionary holding a boxed long score and a user
 * dictionary with a name and an id, then loads the user's profile picture.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIScoreCell : MonoBehaviour
{
	[SerializeField]
	private UILabel lb_rank;
	[SerializeField]
	private UILabel lb_name;
	[SerializeField]
	private UILabel lb_score;
	[SerializeField]
	private UITexture tt_pic;
	[SerializeField]
	private UISprite sp_bg;
	[SerializeField]
	private UIButton btn_send;

	[SerializeField]
	private Color oddRankColor;

	[SerializeField]
	private Color evenRankColor;	
	
	public void SetupCell (int rank, Dictionary<string, object> data)
	{
		// Zero-padding, e.g. rank 7 to 007, makes object names sort as text in rank order.
		name = rank.ToString ("000");

		if (rank % 2 == 0) {
			sp_bg.color = evenRankColor;
		} else {
			sp_bg.color = oddRankColor;
		}

		lb_rank.text = rank.ToString ();
		lb_score.text = ((long)data ["score"]).ToString ("N0");
		lb_name.text = (string)((Dictionary<string, object>)data ["user"]) ["name"];
		
		string userId = (string)((Dictionary<string, object>)data ["user"]) ["id"];
		
		FBManager.GetProfilePicture (userId, (Texture texture) => {
			// A null texture leaves the current picture in place.
			if (texture != null) {
				tt_pic.mainTexture = texture;
			}
		});
	}
}
