/*
 * Wraps the Facebook Unity SDK behind static methods for login, permission checks, score upload
 * and leaderboard queries, profile pictures, app requests and feed sharing. SDK callbacks and
 * coroutines are routed through _inst, the single instance kept across scenes, which Awake sets
 * before calling Init. Static calls that use _inst need that instance to have woken first. A
 * successful login stores the user ID that GetScoreFromFBResult uses to find the player's own
 * leaderboard entry. Results come back through GameDelegate callbacks, and outcomes are logged
 * through OnSceneDebug, Debug or FlurryManager.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;

public class FBManager : MonoBehaviour {

	/// <summary>
	/// Callers receive these as ints through IntDelegate and cast them back, as ShareScore does.
	/// </summary>
	public enum FBLoginState{
		Logout = 0,
		Login = 1,
		Cancel = 2,
		NoNetwork = 3,
		Error = 4
	}

	public delegate void LoadPictureCallback(Texture texture);
	public delegate void ScoreListDelegate(bool isSuccessful,List<object> scorelist);

    private static FBManager _inst;

	public static bool IsLoggedIn(){
		return FB.IsLoggedIn;
	}

	#region Login logout funciton

	public static string app_name = "FurballRampage";
	/// <summary>
	/// The read permissions are asked for at login; the publish permission is asked for separately,
	/// through RerequestPermission, when a score upload gets a 403.
	/// </summary>
	static string[] readPermission = new string[]{"public_profile","user_friends"};
	static string publishPermission = "publish_actions";

	/// <summary>
	/// Profile textures keyed by user ID, shared by all callers for the life of the process;
	/// entries are only ever added.
	/// </summary>
	static Dictionary<string,Texture> friendImages = new Dictionary<string, Texture>();

	static bool isInit = false;
	static string userId = string.Empty;

	public static void Init(){
		if (!isInit) {
			FB.Init (_inst.OnInitComplete, _inst.OnHideUnity);
            OnSceneDebug.Log("FB Init");
        }
	}

	void OnInitComplete(){
		OnSceneDebug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
	}

    void OnHideUnity(bool isGameShown){
	}

	public static void Login(){
		FB.LogInWithReadPermissions (readPermission, _inst.LoginCallback);
	}

	/// <summary>
	/// Reports NoNetwork without contacting Facebook. Otherwise the shared LoginCallback logs the
	/// result and records the user ID first, and then the caller is told Error, Cancel or Login,
	/// checked in that order.
	/// </summary>
	public static void Login(GameDelegate.IntDelegate callback){
        
        if (InternetTesting.CheckNetwork () == false) {
			callback.Invoke ((int)FBLoginState.NoNetwork);
			return;		
		}

		FB.LogInWithReadPermissions (readPermission, (ILoginResult result) => {
			_inst.LoginCallback(result);
			if(result.Error != null){
                callback.Invoke ((int)FBLoginState.Error);
			}else if(!FB.IsLoggedIn){
                callback.Invoke ((int)FBLoginState.Cancel);
			}else{
                callback.Invoke((int)FBLoginState.Login);
			}
		});
	}

	/// <summary>
	/// userId changes only on success, so after a failed or cancelled login it keeps any earlier
	/// value.
	/// </summary>
	void LoginCallback(ILoginResult result){
		if (result.Error != null) {
            FlurryManager.LogLoginFB("Error");
            FlurryManager.LogFacebookLoginError(result.Error);
		} else if (!FB.IsLoggedIn) {
            FlurryManager.LogLoginFB("Cancelled");
		} else {
            FlurryManager.LogLoginFB("Succeeded");
            userId = result.AccessToken.UserId;
		}
	}

	public static void Logout(){
		FlurryManager.LogLogoutFB ();
		FB.LogOut();
	}
		

	/// <summary>
	/// https://developers.facebook.com/docs/facebook-login/permissions/v2.2
	/// </summary>
	/// <param name="permissions">Permissions.</param>
	public static void CheckHavePermissions(GameDelegate.BoolDelegate callback,params string[] permissions){
		if (IsLoggedIn()) {
			// If not logged in, or the request fails, the callback is told false.
			FB.API("/me/permissions",HttpMethod.GET,result=>{
				if(result.Error != null)
				{
					Debug.Log("CheckHavePermissions result:" + result.RawResult);
					Debug.Log("CheckHavePermissions Error:" + result.Error);
					callback.Invoke(false);
					return;
				}

				Debug.Log("CheckHavePermissions:" + result.RawResult);
				// Every requested permission must be granted, and the first one missing reports
				// false. With no permissions passed, the loop is skipped and the result is true.
				for(int i=0;i<permissions.Length ; i++){
					// Each permission must be listed with the status "granted"; a declined one is
					// listed too.
					if(!FBUtil.DeserializeScores(result.RawResult).Exists(item =>
						permissions[i].Equals(((Dictionary<string,object>)item)["permission"]) && "granted".Equals(((Dictionary<string,object>)item)["status"]))){
						Debug.Log("CheckHavePermissions:false");
						callback.Invoke(false);
						return;
					}
				}
				Debug.Log("CheckHavePermissions:true");
				callback.Invoke(true);
			});	
		}else{
			callback.Invoke(false);
		}
		
	}

	/// <summary>
	/// A cancelled dialog reports UserCancelled. Otherwise the outcome is checked by querying the
	/// granted permissions again, which gives NoPermission when any is still missing.
	/// </summary>
	public static void AskPermission(GameDelegate.BoolStringDelegate callback,params string[] permissions){

		FB.LogInWithPublishPermissions (permissions,(result)=>
		        {
					Debug.Log("AskPermission result:" + result.RawResult);
					Debug.Log("AskPermission Error:" + result.Error);

					if(result.Cancelled){
						callback.Invoke(false,"UserCancelled");
						return;
					}

					CheckHavePermissions(delegate(bool boolValue) {
						if(boolValue){
							callback.Invoke(boolValue,string.Empty);
						}else{
							callback.Invoke(boolValue,"NoPermission");
						}
					},permissions);
				}
		);
	}

	/// <summary>
	/// Opens the permission dialog only when the check fails, so a player who already granted
	/// everything sees no prompt.
	/// </summary>
	public static void RerequestPermission(GameDelegate.BoolStringDelegate callback,params string[] permissions){
		CheckHavePermissions (delegate(bool havePermission) {
			if( !havePermission){
				AskPermission(callback,permissions);
			}else{
				callback.Invoke(true,string.Empty);
			}
		},permissions);
	}

	#endregion

	//API: https://developers.facebook.com/docs/javascript/reference/FB.api/v2.2


	#region Road map API

	public static void UplaodScore(int score){
        OnSceneDebug.Log("UplaodScore");

		// Nothing happens when logged out, and the outcome is only logged.
		if (IsLoggedIn()) {
			var scoreData = new Dictionary<string,string>();
			scoreData.Add("score",score.ToString());
			FB.API("/me/scores",HttpMethod.POST,result=>{

				if(result.Error != null)
				{
					OnSceneDebug.Log("UplaodScore Error:" + result.Error);
				}else{
					OnSceneDebug.Log("UplaodScore result:" + result.RawResult);
				}
			          
			},scoreData);

		}
	}

	public static void UplaodScore(int score,GameDelegate.BoolStringDelegate callback){

        OnSceneDebug.Log("UplaodScore: score");
		if (IsLoggedIn()) {
            var scoreData = new Dictionary<string,string>();
			scoreData.Add("score",score.ToString());
			FB.API("/me/scores",HttpMethod.POST,result=>{

                // A null or empty Error means success. A 403 is treated as a missing publish
                // permission: the permission is requested and, once granted, the upload is retried
                // through this same method.
                if (string.IsNullOrEmpty(result.Error))
				{
					Debug.Log("UplaodScore Error:" + result.Error);
					callback(true,string.Empty);
				}else if(result.Error == "403 Forbidden"){	//need to reask permission
					Debug.Log("UplaodScore Error:" + result.Error);
					RerequestPermission(delegate(bool granted, string error) {
						if(granted){
							UplaodScore(score,callback);
						}else{
							callback(false,error);
						}

					},publishPermission);
				}else{
					callback(false,result.Error);
				}
				
			},scoreData);
		}else{
			callback(false,"NotInitialized");
		}
	}

	public static void GetPlayerScore(GameDelegate.IntDelegate callback) {
		if (IsLoggedIn()) {
			FB.API("/me/scores?fields=score", HttpMethod.GET, result => {
			
				if(result.Error != null)
				{
					OnSceneDebug.Log("GetPlayerScore result:" + result.RawResult);
					OnSceneDebug.Log("GetPlayerScore Error:" + result.Error);
					// -1 stands for both a failed request and being logged out.
					callback(-1);
				}else{
					int score = FBUtil.DeserializePlayerScore(result.RawResult);
					OnSceneDebug.Log("GetPlayerScore score:" + score);
					callback(score);
				}

			});
		}else{
			callback(-1);
		}

	}

	#endregion

	#region FB function

	/// <summary>
	/// When logged out, this returns without calling the callback.
	/// </summary>
	public static void QueryScores(ScoreListDelegate callback) {

		if (!IsLoggedIn ()) {
			return;
		}
		OnSceneDebug.Log ("QueryScores");
		FB.API ("/app/scores?fields=score,user", HttpMethod.GET, result => {
			if(result.Error != null)
			{
				OnSceneDebug.Log("QueryScores result:" + result.RawResult);
				OnSceneDebug.Log("QueryScores Error:" + result.Error);
				callback(false,null);
			}else{
				// The callback gets the list first. If the saved all-time high beat the player's
				// Facebook score, the higher value is then uploaded through the overload with no
				// callback.
				int highScore = GameSave.GetInstance().HighestGameScoreAllTime;
				bool needUpdataScore = false;
				List<object> scorelist = GetScoreFromFBResult(result.RawResult,highScore ,out needUpdataScore);
				callback(true,scorelist);
				if(needUpdataScore){
					UplaodScore(highScore);
				}
			}
		});
	}

	/// <summary>
	/// Copies every entry of the app scores response, raises the current user's score to
	/// playerHighScore when it is lower, then sorts. For example, if Facebook holds 800 and the
	/// save holds 1200, the entry becomes 1200 and needUpdataScore is true.
	/// </summary>
	static List<object> GetScoreFromFBResult(string result,int playerHighScore,out bool needUpdataScore){
		List<object> scorelist = new List<object> ();
		List<object> dataList = FBUtil.DeserializeScores (result);

		needUpdataScore = false;
		
		foreach (object item in dataList) {
			Dictionary<string,object> entry = (Dictionary<string,object>) item;
			Dictionary<string, object> user = (Dictionary<string, object>) entry["user"];
			
			string userId = (string) user["id"];
			if (string.Equals(userId, FBManager.userId))
			{
				int userScore = getScoreFromEntry(entry);
				if(userScore < playerHighScore){
					userScore = playerHighScore;
					needUpdataScore = true;
				}
				entry["score"] = (long)userScore;
			}
			
			
			scorelist.Add(entry);
		}
		

		scorelist.Sort (delegate(object firstObj, object secondObj) {
			// Negating CompareTo puts the highest score first. List.Sort is unstable, so equal
			// scores come in no fixed order.
			return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
		});
		
		return scorelist;
	}

	static int getScoreFromEntry(object obj)
	{
		Dictionary<string,object> entry = (Dictionary<string,object>) obj;

		// An entry without a score key throws KeyNotFoundException. A value beyond int range makes
		// Convert.ToInt32 throw OverflowException.
		return System.Convert.ToInt32(entry ["score"]);

	}

	static void CallFBPublishInstall()
	{
	}

	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback){
		WWW www = new WWW (url);
		yield return www;
		callback (www.texture);
	}

	/// <summary>
	/// Two steps: the Graph call returns JSON holding the real picture URL, which is then
	/// downloaded in a coroutine on _inst.
	/// </summary>
	public static void LoadPicture(string url, LoadPictureCallback callback){
		FB.API (url, HttpMethod.GET, result => {
			if(result.Error != null)
			{
				// On failure the callback gets no texture.
				callback(null);
				return;
			}
			string pictureUrl = FBUtil.DeserializePictureURLString(result.RawResult);
			_inst.StartCoroutine(_inst.LoadPictureEnumerator(pictureUrl,callback));
		});
	}

	/// <summary>
	/// Gets the profile picture.
	/// </summary>
	/// <param name="pUserId">P user identifier.</param>
	/// <param name="callback">Callback.</param>
	public static void GetProfilePicture(string pUserId,LoadPictureCallback callback){
		// Only non-null textures are cached, so a failed load is retried next time; two overlapping
		// loads for the same user both store theirs.
		if (friendImages.ContainsKey (pUserId)) {
			callback (friendImages [pUserId]);
		} else {
			LoadPicture (FBUtil.GetPictureURL(pUserId,64,64), delegate(Texture texture) {
				if(texture != null){
					friendImages[pUserId] = texture;
				}
				callback(texture);
			});
		}

	}


	/// <summary>
	/// Limits the dialog to friends who use the app. The loading popup closes whatever the result.
	/// The callback fires only for a sent, uncancelled request, with the list
	/// FBUtil.FindNewRequestFriends builds from existRequestList and the recipients.
	/// </summary>
	public static void SendAppRequest(string [] existRequestList,GameDelegate.StringListDelegate callback){
		if (IsLoggedIn ()) {
			int id = GamePrepareManager.Instance.PopupController.PopLoading ();
			var filters = new List<object>() {"app_users"};
			FB.AppRequest(
				"Furball Rampage! Check it out.",
				null,
				filters,
				null,
				0,
				string.Empty,
				"Play FurballRampage!",
				result => {
                if (result != null)
                {
                    FBUtil.AppRequestResult appResult = FBUtil.DeserializeAppRequestResult(result.RawResult);
					if(!appResult.cancelled && !string.IsNullOrEmpty(appResult.request)){
						string [] friendIDList = FBUtil.FindNewRequestFriends(existRequestList,appResult.to);
						callback(friendIDList);
					}
                    


                }
                GamePrepareManager.Instance.PopupController.CloseByID(id);

				}
			);
		}
	}


	public static void ShareScore(string caption,string desc,int score){
		// The loading popup opens before the login check, so both branches close it: the share
		// callback does, or the login callback does before any retry.
		int id = GamePrepareManager.Instance.PopupController.PopLoading ();
		if (FBManager.IsLoggedIn ()) {
			FB.FeedShare (
				string.Empty,
				new System.Uri ("https://www.furballrampage.example/"),
				"Furball Rampage!",
				caption,
				string.Format (desc, score),
				new System.Uri ("https://images.furballrampage.example/90x90_appicon.png"),
				string.Empty,
				result => {
                if (result != null)
                {
                }
                GamePrepareManager.Instance.PopupController.CloseByID(id);

				}
			);
		} else {
			// After a successful login, the share restarts from the top and opens a fresh loading
			// popup; Cancel and Logout show no message.
			Login(delegate(int loginState) {
				GamePrepareManager.Instance.PopupController.CloseByID(id);
				switch((FBManager.FBLoginState)loginState){
				case FBManager.FBLoginState.Login:
					ShareScore(caption,desc,score);
					break;
				case FBManager.FBLoginState.NoNetwork:
					GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET", true));
					break;
				case FBManager.FBLoginState.Error:
					GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR", true));
					break;
				}
			});

		}
	}

	#endregion

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Only the first instance becomes _inst and calls Init; a later one, from the scene loaded
        // again, is destroyed.
        if (_inst == null)
        {
            _inst = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Reached only by the surviving instance after _inst is set, which Init needs because it
        // passes _inst's methods to FB.Init.
        Init();
    }
}
