/*
 * Wraps the Facebook SDK's static FB calls for login, permission checks, score posting and
 * ranking, profile pictures, app requests and feed sharing. The single scene instance stored in
 * Awake supplies the instance callbacks and the coroutine host, so static methods that use _inst
 * need that Awake to have run. Results arrive asynchronously through callbacks. Several methods
 * show a loading popup through GamePrepareManager and close it from the SDK callback, and
 * analytics events go to FlurryManager along the way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FBManager : MonoBehaviour
{
	/// <summary>
	/// The first FBManager to wake is kept; later instances leave it in place.
	/// </summary>
	private static FBManager _inst;

	public enum FBLoginState
	{
		Logout,
		Login,
		Cancel,
		NoNetwork,
		Error
	}

	/// <summary>
	/// Caches profile textures by user ID for the life of the process; only non-null downloads are
	/// stored.
	/// </summary>
	private static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();
	
	private static string fbPermission = "user_friends";

	private static bool isInit = false;
	
	
	public static bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	
	public static void Init(){
		if(!isInit){
			FB.Init (_inst.OnInitComplete, _inst.OnHideUnity, null);	
		}
	}
	
	private void OnInitComplete ()
	{
		isInit = true;
	}
	
	private void OnHideUnity(bool isGameShown)
	{
	}
	
	
	// Login to Facebook
	public static void Login ()
	{
		FB.Login (fbPermission, _inst.LoginCallback);
	}

	public static void Login(GameDelegate.IntDelegate callback){
		if(!InternetTesting.CheckNetwork()){
			callback((int)FBLoginState.NoNetwork);
			return;
		}
		// The shared logging runs first. The result is then checked in the same order, with error
		// before cancel, and reported as an FBLoginState number.
		FB.Login ( fbPermission, (FBResult result) => {
			_inst.LoginCallback(result);
			if(result.Error != null){
					callback((int)FBLoginState.Error);
			}else if(!FB.IsLoggedIn){
					callback((int)FBLoginState.Cancel);
			}else{
					callback((int)FBLoginState.Login);
			}
		});
	}
	
	void LoginCallback (FBResult result)
	{
		if (result.Error != null)
		{
			FlurryManager.LogLoginFB("Error");
			FlurryManager.LogFacebookLoginError(result.Error);
		}
		else if (!FB.IsLoggedIn)
		{
			FlurryManager.LogLoginFB("Cancelled");
		}
		else
		{
			FlurryManager.LogLoginFB("Succeeded");
		}
	}
	
	
	// Logout from Facebook
	public static void Logout ()
	{
		FlurryManager.LogLogoutFB();
		FB.Logout ();
	}

	public static void CheckHavePermissions(string permissions, GameDelegate.BoolDelegate callback)
	{
		if (IsLoggedIn())
		{
			FB.API ("/me/permissions", Facebook.HttpMethod.GET, delegate(FBResult result)
			        {
				if (result.Error != null)
				{
					return;
				}
				
				Debug.Log("CheckHavePermissions:" + result.Text);
				// The match is a plain substring search on the raw response text. On an error, or
				// when not logged in, the callback is never called.
				if(result.Text.Contains(permissions)){
					Debug.Log("CheckHavePermissions:true");
					callback(true);
				}else{
					Debug.Log("CheckHavePermissions:false");
					callback(false);
				}
			});
		}
	}

	public static void AskPermission(string permission, GameDelegate.BoolDelegate callback)
	{
		int popUpID = GamePrepareManager.Instance.PopupController.PopLoading(string.Empty);
		
		FB.Login (permission, delegate(FBResult result) {
			CheckHavePermissions(permission, delegate(bool boolValue) {
				//重新檢查授權狀態
				callback(boolValue);
			});	
			
			// Closed as soon as the permission re-check is sent, not when its answer arrives.
			GamePrepareManager.Instance.PopupController.CloseByID(popUpID);
		});
	}

	public static void RerequestPermission(string permission, GameDelegate.BoolDelegate callback)
	{
		CheckHavePermissions(permission,delegate(bool boolValue){
			if(!boolValue){
				// When the permission is missing, publish_actions is requested and that answer
				// goes to the callback.
				AskPermission("publish_actions",delegate(bool b){callback(b);});
			}else{
				callback(true);
			}
		});
	}

	//發佈新的分數記錄: 每个玩家都可以多次发布属于自己的新分数记录，只保存最高的分数 
	public static void UploadScore(int score)
	{
		if (IsLoggedIn()) {
			Dictionary<string, string> scoreObj = new Dictionary<string, string> ();
			scoreObj.Add ("score", score.ToString ());			
			// Errors are ignored, so nothing reports whether the post succeeded.
			FB.API("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult result){
				if(result.Error != null){
					return;
				}
			}, scoreObj);
		}
	}

	/// <summary>
	/// On error it asks for publish_actions and retries once the permission is granted. If it is
	/// denied, the callback is never called; if it was already granted, the error has another
	/// cause and the callback gets false.
	/// </summary>
	public static void UploadScore(int score, GameDelegate.BoolDelegate callback)
	{
		Debug.Log("UploadScore: score");
		if (IsLoggedIn())
		{
			Dictionary<string,string> scoreObj = new Dictionary<string, string>();
			scoreObj.Add("score",score.ToString());
			FB.API("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult result){
				if(result.Error != null){
					Debug.Log("UploadScore Error:"+result.Error);
					CheckHavePermissions("publish_actions",delegate(bool granted){
						if(granted){
							callback(false);
							return;
						}
						RerequestPermission("publish_actions",delegate(bool boolValue){
							if(boolValue){
								UploadScore(score,callback);
							}
						});
					});
					return;
				}
				
				// The response text must be true or false, because bool.Parse throws a
				// FormatException on anything else.
				callback(bool.Parse(result.Text));
				
			},scoreObj);
		}else{
			callback(false);
		}
	}

	public static void GetPlayerScore(GameDelegate.IntDelegate callback)
	{
		if(IsLoggedIn())
		{
			FB.API("/me/scores?fields=score", Facebook.HttpMethod.GET, delegate(FBResult result) {
				if(result.Error != null){
					// -1 covers both "not logged in" and a failed request, so callers cannot tell
					// the two apart.
					callback(-1);
					return;
				}
				int nScore = FBUtil.DeserializePlayerScore(result.Text);
				
				callback(nScore);
			});
		}else{
			callback(-1);
		}
	}

	public delegate void ScoreListDelegate(bool isSuccessful, List<object> scorelist);
	public static void QueryScores(ScoreListDelegate callback)
	{
		// When not logged in, the callback is not called at all.
		if(!IsLoggedIn())
			return;

		FB.API ("/app/scores?fields=score,user"
		        , Facebook.HttpMethod.GET, delegate(FBResult result) {
			if(result.Error != null){
				callback(false, null);
				return;
			}
			int currentGameScore = GameSaveManager.HighestGameScoreWeekly;
			bool bNeedToUpload = false;
			// Sets bNeedToUpload when the saved weekly high beats the player's posted score, so
			// the higher local score gets posted afterwards.
			List<object> scoreList = GetScoreFromFBResult(result.Text, currentGameScore, out bNeedToUpload);
			// The list goes to the caller first. The upload, if one is needed, runs afterwards and
			// reports nothing back.
			callback(true, scoreList);
			if(bNeedToUpload)
				UploadScore(currentGameScore);
		});
	}
	
	private static List<object> GetScoreFromFBResult(string result, int playerHighScore, out bool needUpdateScore){
		List<object> scorelist = new List<object>();
		
		List<object> listResult = FBUtil.DeserializeScores(result);
		needUpdateScore = false;
		foreach(object score in listResult)
		{
			// Each entry must be a dictionary whose user dictionary holds an id; any other shape
			// throws an InvalidCastException or KeyNotFoundException.
			var scoreInfo = (Dictionary<string, object>) score;
			var user = (Dictionary<string, object>) scoreInfo["user"];
			var userID = (string) user["id"];
			if(string.Equals(userID, FB.UserId))
			{
				int fbPlayerScore = getScoreFromEntry(scoreInfo);
				// Only the player's own entry is raised to the local weekly high. A posted 1200
				// with a saved 1500 becomes 1500 and flags an upload, while a posted 1800 stays as
				// it is.
				if(fbPlayerScore < playerHighScore){
					fbPlayerScore = playerHighScore;
					needUpdateScore = true;
				}
				scoreInfo["score"] = (long)fbPlayerScore;
			}
			scorelist.Add(scoreInfo);
		}
		
		scorelist.Sort(delegate (object firstObj, object secondObj) {
			// Negating the comparison sorts the highest score first.
			return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
		});
		
		return scorelist;
	}

	private static int getScoreFromEntry(object obj) {  
		Dictionary<string, object>  entry = (Dictionary<string, object>)obj;
		// Convert.ToInt32 accepts any boxed numeric type, such as the long written above, and
		// throws OverflowException for values above int.MaxValue.
		return Convert.ToInt32(entry["score"]);
	}  

	private static void CallFBPublishInstall()
	{
		FB.PublishInstall(_inst.PublishComplete);
	}
	
	void PublishComplete(FBResult result)
	{
	}

	//gettextutre
	public delegate void LoadPictureCallback(Texture texture);
	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		// Yielding the WWW pauses the coroutine until the download finishes.
		yield return www;
		callback(www.texture);
	}
	
	
	public static void LoadPicture(string url, LoadPictureCallback callback)
	{
		FB.API (url, Facebook.HttpMethod.GET, delegate (FBResult result) {
			if (result.Error != null)
			{
				return;
			}

			string fbPictureURL;
			// The Graph response is parsed for the actual image URL, which is then downloaded on
			// the _inst coroutine host. On an API error the callback is never called.
			fbPictureURL = FBUtil.DeserializePictureURLString (result.Text);
			_inst.StartCoroutine(_inst.LoadPictureEnumerator(fbPictureURL, callback));
		});
	}
	
	public static void GetProfilePicture(string userId, LoadPictureCallback callback)
	{
		if (friendImages.ContainsKey(userId))
		{
			// A cache hit answers synchronously, before this method returns; a miss answers later.
			callback (friendImages [userId]);
		}
		else
		{
			LoadPicture (FBUtil.GetPictureURL (userId, 64, 64), delegate(Texture texture) {
				// Null textures are not cached, so a failed load is tried again on the next
				// request.
				if (texture != null)
				{
					friendImages[userId] = texture;
				}
				callback (texture);
			});
		}
	}

	public static void SendAppRequest(string[] existRequestList, GameDelegate.StringListDelegate callback){
		if(IsLoggedIn()){
			int popUpID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
			
			Facebook.FacebookDelegate fbCallBack = new Facebook.FacebookDelegate(delegate(FBResult result){
				if(result != null){
					FBUtil.AppRequestResult ret = FBUtil.DeserializeAppRequestResult(result.Text);
					// The callback runs only for a sent, non-cancelled request. It receives
					// FBUtil.FindNewRequestFriends' result, built from the earlier request list
					// and the new recipients. The popup closes in every SDK callback.
					if(!ret.cancelled && !string.IsNullOrEmpty(ret.request)){
						//將送出的給給到正確的格式
						string[] newFriends = FBUtil.FindNewRequestFriends(existRequestList,ret.to);
						callback(newFriends);
					}
				}
				GamePrepareManager.Instance.PopupController.CloseByID(popUpID);
			});
			
			FB.AppRequest("Furball Rampage! Check it out."
			              ,null //No messages in the popup
			              ,string.Empty //Suggestion mini feed story
			              ,null //filters by selected uses
			              ,null //max count
			              ,string.Empty //data
			              ,"Play FurballRampage!" //title
			              ,fbCallBack);
		}
	}

	public static void ShareScore(string caption, string desc, int score){
		int popUpID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
		
		if(IsLoggedIn()){
			string feedDesc = string.Format(desc, score);
			
			FB.Feed
				(
					string.Empty, //toID = null is current player
					"https://game.example/FurballRampage", //link
					"Furball Rampage!", //linkName
					caption, // caption
					feedDesc, //description
					"https://images.example/appicon.png", //picture
					string.Empty, //mediaSource 
					string.Empty, //actionName
					string.Empty, //actionLink
					string.Empty, //reference
					null, 
					delegate (FBResult result) {
						if(result != null){
							//share success 不用特別處理
						}
						GamePrepareManager.Instance.PopupController.CloseByID(popUpID);
					}
				);		
		}else{
			// After a successful login the method calls itself again, which now takes the
			// logged-in branch and opens a new popup. A cancelled login closes the popup without a
			// message.
			Login(delegate(int intValue) {
				GamePrepareManager.Instance.PopupController.CloseByID(popUpID);
				switch((FBLoginState)intValue){
				case FBLoginState.Login:
					GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
					ShareScore(caption,desc,score);
					break;
				case FBLoginState.NoNetwork:
					GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET"));
					break;
				case FBLoginState.Error:
					GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR"));
					break;
				}
			});
		}
	}

	void Awake ()
	{
		// Keeps the object across scene loads so that _inst and the coroutine host stay valid.
		GameObject.DontDestroyOnLoad (gameObject);
		
		if (_inst == null)
		{
			_inst = this;
		}
		
		// Every Awake calls Init, but FB.Init runs only while isInit is false.
		Init ();
	}
}
