using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Threading;
[RequireComponent(typeof(AudioSource))]
/// <summary>
/// GUI behaviour.
/// </summary>
public class GUIBehaviour : MonoBehaviour {
	/// <summary>
	/// The GUI skin.
	/// </summary>
	public GUISkin GuiSkin;

	/// <summary>
	/// The fog texture.
	/// </summary>
	public Texture2D fogTexture;

	/// <summary>
	/// The loading.
	/// </summary>
	private static bool loading;

	/// <summary>
	/// The confirm exit.
	/// </summary>
	private bool confirmExit = false;

	/// <summary>
	/// The help.
	/// </summary>
	private GameObject help;

	/// <summary>
	/// The player.
	/// </summary>
	private PlayerController player;

	/// <summary>
	/// The padding.
	/// </summary>

	private int padding;

	/// <summary>
	/// The full screen rect.
	/// </summary>
	private Rect fullScreenRect;

	/// <summary>
	/// The score shadow rect.
	/// </summary>
	private Rect scoreShadowRect;

	
		/// <summary>
		/// The score rect.
		/// </summary>
		private Rect scoreRect;

	/// <summary>
	/// The sound rect.
	/// </summary>
	private Rect soundRect;

	/// <summary>
	/// The time scale saved.
	/// </summary>
	private float savedTimeScale;

	/// <summary>
	/// The click.
	/// </summary>
	private AudioSource click;

	/// <summary>
	/// The confirm exit dialog.
	/// </summary>
	private ConfirmExitDialog confirmExitDialog;
	
	/// <summary>
	/// The end game dialog.
	/// </summary>
	private EndGameDialog endGameDialog;
	
	/// <summary>
	/// The main menu dialog.
	/// </summary>
	private MainMenuDialog mainMenuDialog;

	/// <summary>
	/// The google signin dialog.
	/// </summary>
	private SigninGooglePlayDialog googleSigninDialog;
	
	/// <summary>
	/// The current dialog.
	/// </summary>
	private static Dialog currentDialog;
	
	/// <summary>
	/// The next dialog.
	/// </summary>
	private static Dialog nextDialog;

	/// <summary>
	/// The prev dialog.
	/// </summary>
	private static Dialog prevDialog;


	/// <summary>
	/// The media plugin.
	/// </summary>
	Android.MediaPlugin mediaPlugin;

	/// <summary>
	/// The sound on texture.
	/// </summary>
	private Texture2D soundOn;

	/// <summary>
	/// The sound off texture.
	/// </summary>
	private Texture2D soundOff;

	/// <summary>
	/// Gets the media plugin.
	/// </summary>
	/// <value>
	/// The media plugin.
	/// </value>
	private Android.MediaPlugin MediaPlugin {
		get {
			if (mediaPlugin == null) {
				mediaPlugin = new Android.MediaPlugin ();
			}
			return mediaPlugin;
		}
	} 

	/// <summary>
	/// Share this instance.
	/// </summary>
	public void Share ()
	{
		StartCoroutine("SaveScreenshot", true);
	}

	/// <summary>
	/// Takes the screenshot.
	/// </summary>
	public void TakeScreenshot ()
	{
		StartCoroutine("SaveScreenshot", false);
	}

	/// <summary>
	/// Broadcasts the file.
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name='filename'>
	/// Filename.
	/// </param>
	private IEnumerator BroadcastFile (string filename, bool share) {
		
		while (!File.Exists (filename)) {
			if (!takingScreenshot) {
				yield break;
			}
			yield return new WaitForSeconds (0.1f);
		}
		
		try {
			if (!share) {
				Android.CurrentActivity.ShowToast("Screenshot Saved");
			}
			MediaPlugin.ScanMediaFile (filename);
			if (share) {
			MediaPlugin.ShareFile (filename, "image/jpeg", 
			                             "My 'Tappy Bird Classic' Score ", 
			                             "I had Score: " + ScoreBoard.Score + 
			                             " on the " + ScoreBoard.Difficulty + ". My maximum is " + ScoreBoard.MaxScore + ".\n" +
			                             " Check out this game http://tappybird.example/tappybirdclassic/google\n" +
			                             "Tags: #tappybirdclassic #birdgames");
				}
		} catch (System.Exception e) {
			Debug.Log ("Exception " + e);
		}
		takingScreenshot = false;
}

	/// <summary>
	/// Gets the base path for saving screen shots.
	/// </summary>
	/// <returns>
	/// the base path.
	/// </returns>
public string GetBasePath() {
		return MediaPlugin.GetExternalStorageDirectory () + "/TappyBird Classic";
	}

	/// <summary>
	/// Gets the media path.
	/// </summary>
	/// <returns>
	/// The media path.
	/// </returns>
	public string GetMediaPath() {
		return GetBasePath() + "/TappyBird Screenshots";
	}
	
	/// <summary>
	/// The taking screenshot.
	/// </summary>
	private bool takingScreenshot = false;

	/// <summary>
	/// Saves the screenshot.
	/// </summary>
	/// <returns>The screenshot.</returns>
	/// <param name='share'>
	/// If set to <c>true</c> the screenshot is shared after saving.
	/// </param>
	private	IEnumerator SaveScreenshot (bool share = false)
		{
				if (takingScreenshot) {
						yield break;
				}
		
		FindObjectOfType<CameraScript>().ShowAd(false);
				takingScreenshot = true;
				yield return new WaitForEndOfFrame ();
		
		int w = Screen.width;
		int h = Screen.height;
		Texture2D tex = new Texture2D (w, h, TextureFormat.ARGB32, false);
		tex.ReadPixels(new Rect (0, 0, w, h), 0, 0);
		
		string dstPath = GetMediaPath();

	
		DateTime now = DateTime.Now;
		string filename = dstPath + "/Score_" + now.ToString("yyyyMMd_HHmmss") + ".jpg";

				tex.Apply();
		

		if (share)
			Android.CurrentActivity.ShowToast("Starting share selection.\nPlease wait.", Android.Activity.ToastLong);
		else
			Android.CurrentActivity.ShowToast("Saving screenshot.");

		FindObjectOfType<CameraScript>().ShowAd(true);

		Color[] pixels = tex.GetPixels();
		Destroy (tex);

		ThreadPool.QueueUserWorkItem((_) => {
				try {
						DirectoryInfo dirInfo = new DirectoryInfo (dstPath); 
						dirInfo.Create();
		
						JPGEncoder encoder = new JPGEncoder(pixels, w, h, 90f);
		
						encoder.doEncoding ();

						while (!encoder.isDone) {
								Thread.Sleep (100);
						}
		
						// write bytes
						byte[] jpgShot = encoder.GetBytes();
						using (var stream = File.Create(filename + ".part")) {
								stream.Write(jpgShot, 0, jpgShot.Length);
								stream.Flush();
						}
						File.Move(filename + ".part", filename);
				} catch (System.Exception e ) {
					Debug.Log(DateTime.Now + "SaveScreenshot excepiton " + e.GetType() + " e " + e.Message + " s " + e + "\n");
					takingScreenshot = false;
				}
		});
		StartCoroutine (BroadcastFile (filename, share));		
}

	/// <summary>
	/// Gets a value indicating whether this instance is in modal menu.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is in modal menu; otherwise, <c>false</c>.
	/// </value>
	public static bool InModalMenu {
		get {
			return currentDialog != null || quit;
		}
	}
	
	/// <summary>
	/// Plaies the click.
	/// </summary>
	public void PlayClick ()
	{
				if (player.EnableSound) {
						click.Play ();
				}
		}
		
		/// <summary>
		/// Loading the specified show.
		/// </summary>
		/// <param name='show'>
		/// Show.
		/// </param>
		public void Loading (bool show = true)
		{
				loading = show;
		}

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
		help = GameObject.Find("bird_help");
        player = FindObjectOfType<PlayerController>();
        savedTimeScale = Time.timeScale;

		click = GetComponents<AudioSource>()[0];

		// Init GUI styles
		InitGUISkin();
		
		InitDialogRects();
		
		confirmExitDialog = new ConfirmExitDialog();
		confirmExitDialog.Create();
	
		endGameDialog = new EndGameDialog();
		endGameDialog.Create();
	
		mainMenuDialog = new MainMenuDialog();
		mainMenuDialog.Create();

		googleSigninDialog = new SigninGooglePlayDialog ();
		googleSigninDialog.Create ();

	AndroidJNI.AttachCurrentThread();  
	GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;

	GooglePlayGames.PlayGamesPlatform.Activate();
	ScoreBoard.SelectLeaderboard ();
	ScoreBoard.Start ();

		if (!ScoreBoard.IsRestart) {
						if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
								
										// handle success or failure
										if (!success) {
												Android.CurrentActivity.ShowToast ("Please sign in to the Google Play Services");
										} 
										ShowDialog (currentDialog, false);
										ShowMainMenu ();
								});
						ShowGoogleSignin ();
				} else {
						ShowMainMenu ();
				}
		}
		Loading (false);
    }


	/// <summary>
	/// Ons the GU.
	/// </summary>
    void OnGUI() {
        GUI.skin = GuiSkin;

        if (loading) {
            GUILayout.BeginArea(fullScreenRect, GUI.skin.customStyles[CustomStyles.Loading]);
            GUI.Label(fullScreenRect, "LOADING...", GUI.skin.customStyles[CustomStyles.LoadingLabel]);
            GUILayout.EndArea();
            return;
        }

        if (currentDialog == null) {
			string currentScore = ScoreBoard.ScoreString;

            GUI.Label(scoreShadowRect, currentScore, GUI.skin.customStyles[CustomStyles.ScoreShadowLabel]);
            GUI.Label(scoreRect, currentScore, GUI.skin.customStyles[CustomStyles.ScoreLabel]);
        }

		if (GUI.Button (soundRect, " ", GUI.skin.customStyles[player.EnableSound ? CustomStyles.SoundOnButton : CustomStyles.SoundOffButton])) {
				player.EnableSound = !player.EnableSound;
				if (player.EnableSound) {
						PlayerPrefs.SetInt ("EnableSound", 1);
				} else {
						PlayerPrefs.SetInt ("EnableSound", 0);
				}
				click.Play ();
		}
		
		if (quit) {
			GUILayout.BeginArea(fullScreenRect, GUI.skin.box);
			GUILayout.EndArea();
			return;
		}

        if (currentDialog != null && currentDialog.Show()) {
            if (currentDialog == confirmExitDialog) {
                ToggleConfirmExit();
            }
            else {
                ShowDialog(currentDialog, false);
            }
        }
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
    void Update() {
		if (quit)
			return;

		if (ScoreBoard.GameFinished && currentDialog == null) {
				ShowEndGame();
		}

        if (Input.GetKeyDown(KeyCode.Escape)) {
            ToggleConfirmExit();
        }
    }

	/// <summary>
	/// Shows the additional UI.
	/// </summary>
	/// <param name='show'>
	/// Show.
	/// </param>
	public void ShowAdditionalUI(bool show) {
		if (help != null && help.activeSelf != show) {
			help.SetActive(show);
		}
	}

	/// <summary>
	/// Quit this instance.
	/// </summary>
		public void Quit ()
		{
				quit = true;
				Time.timeScale = 0;
				StartCoroutine ("QuitCoroutine");
		}
		
		/// <summary>
		/// The quit.
		/// </summary>
		private static bool quit = false;

		/// <summary>
		/// Quits the coroutine.
		/// </summary>
		/// <returns>The coroutine.</returns>
		private IEnumerator QuitCoroutine ()
		{
				yield return null;
				GooglePlayGames.PlayGamesPlatform.Instance.SignOut ();
				Application.Quit ();
		}
	
	/// <summary>
	/// Shows the dialog.
	/// </summary>
	/// <param name='dialog'>
	/// Dialog.
	/// </param>
	/// <param name='show'>
	/// If set to <c>true</c> show.
	/// </param>
	private void ShowDialog(Dialog dialog, bool show) {
        if (show) {
            if (currentDialog != null && nextDialog == null && currentDialog != confirmExitDialog) {
                nextDialog = dialog;
                return;
            }
    		
            currentDialog = dialog;

			ShowAdditionalUI(!currentDialog.HideAdditionalUI);
    		
			if (currentDialog.PauseGame) {
				Time.timeScale = 0;
			}
        } else {
			if (currentDialog != null && currentDialog.PauseGame && !quit)
				Time.timeScale = savedTimeScale;

			if (currentDialog != null) {
                ShowAdditionalUI(currentDialog.HideAdditionalUI && !quit);
			}
			
            currentDialog = null;
    		if (nextDialog != null && nextDialog != confirmExitDialog && nextDialog != googleSigninDialog) {
                ShowDialog(nextDialog, true);
            }
    		nextDialog = null;
        }
    }
	
	/// <summary>
	/// Shows the end game.
	/// </summary>
	public void ShowEndGame() {
		ShowDialog(endGameDialog, true);
	}
	
	/// <summary>
	/// Shows the main menu.
	/// </summary>
	public void ShowMainMenu() {
		ShowDialog(mainMenuDialog, true);
	}

	/// <summary>
	/// Shows the google signin.
	/// </summary>
	public void ShowGoogleSignin() {
		ShowDialog (googleSigninDialog, true);
	}
	
	/// <summary>
	/// Toggles the confirm exit.
	/// </summary>
	public void ToggleConfirmExit() {
        confirmExit = !confirmExit;
        if (confirmExit) {
            if (currentDialog != null && currentDialog != confirmExitDialog) {
                prevDialog = currentDialog;
                ShowDialog(confirmExitDialog, confirmExit);
    		}
            ShowDialog(confirmExitDialog, confirmExit);
        }
        else {
            ShowDialog(currentDialog, false);
            if (prevDialog != null) {
                ShowDialog(prevDialog, true);
                prevDialog = null;
            }
        }
    }
	

	
	/// <summary>
	/// Inits the dialog rects.
	/// </summary>
	private void InitDialogRects() {
		Measurer m = new Measurer (Measurer.Direction.Horizontal);

		m.Add("NORMAL SCORE: 100000", GuiSkin.customStyles[CustomStyles.ScoreLabel]);
		Vector2 mysize = m.GetSize();
		fullScreenRect = new Rect(0, 0, Screen.width, Screen.height);
		scoreRect   = new Rect(padding, padding, mysize.x + padding, mysize.y + padding);
		scoreShadowRect = new Rect(scoreRect.x + 1, scoreRect.y + 1, scoreRect.width, scoreRect.height);
		
		m.New (Measurer.Direction.Horizontal);
		m.Add("00", GuiSkin.customStyles[CustomStyles.SoundOnButton]);
		mysize = m.GetSize();
		soundRect = new Rect(padding, fullScreenRect.height - mysize.y - padding, mysize.x + padding, mysize.y + padding);
	} // InitDialogRects
	
	
	/// <summary>
	/// Inits the GUI skin.
	/// </summary>
	private void InitGUISkin() {
		
		float height = Screen.height / 22f;
		float heightScore = Screen.height / 16f;
		float widthPadding = height / 2.6f;
		

		padding = Mathf.RoundToInt(widthPadding);
		int paddingBottom = Mathf.RoundToInt(widthPadding * 8/10);
		int paddingTopBottom = Mathf.RoundToInt(widthPadding * 3 * 8/20);
		int paddingLeftRight = Mathf.RoundToInt(height);
		
		GUIStyle boxStyle = new GUIStyle(GuiSkin.box);
		boxStyle.padding = new RectOffset(paddingLeftRight, paddingLeftRight, paddingTopBottom, paddingTopBottom);
		
		GUIStyle labelStyle = new GUIStyle(GuiSkin.label);
		labelStyle.margin = new RectOffset(0, 0, 0, padding);
		labelStyle.padding = new RectOffset(0, 0, 0, 0);
		
		GUIStyle buttonStyle = new GUIStyle(GuiSkin.button);
		buttonStyle.margin = new RectOffset(0, 0, 0, padding);
		buttonStyle.padding = new RectOffset(padding * 2, padding * 2, paddingTopBottom, paddingBottom);
		
		boxStyle.fontSize = buttonStyle.fontSize = labelStyle.fontSize = Mathf.RoundToInt(height);
		
		GUIStyle scoreStyle = new GUIStyle(GuiSkin.label);
		scoreStyle.name = "scoreLabel";
		scoreStyle.fontSize = Mathf.RoundToInt(heightScore);
		
		GUIStyle scoreShadowStyle = new GUIStyle(scoreStyle);
		scoreShadowStyle.normal.textColor = new Color(0, 0, 0, 1);
		scoreShadowStyle.name = "shadowLabel";
		
		GUIStyle topLabelStyle = new GUIStyle(labelStyle);
		topLabelStyle.normal.textColor =  new Color (141f/255f, 230f/255f, 1f, 1f);
		topLabelStyle.fontSize = topLabelStyle.fontSize - topLabelStyle.fontSize / 5;
		topLabelStyle.name = "topLabel";
		
		GUIStyle middleLabelStyle = new GUIStyle(labelStyle);
		topLabelStyle.alignment = middleLabelStyle.alignment = TextAnchor.UpperCenter;
		middleLabelStyle.name = "middleLabel";

		GuiSkin.box = boxStyle;
		GuiSkin.label = labelStyle;
		GuiSkin.toggle = labelStyle;
		GuiSkin.button = buttonStyle;
		
		GUIStyle fogStyle = new GUIStyle(boxStyle);
		fogStyle.name = "fog";
		fogStyle.normal.background = fogTexture;
		
		GUIStyle loadingStyle = new GUIStyle(scoreStyle);
		loadingStyle.name = "loadingLabel";
		loadingStyle.alignment = TextAnchor.MiddleCenter;
		
		soundOn = Resources.Load("sound_on") as Texture2D;
		soundOff = Resources.Load("sound_off") as Texture2D;
		
		GUIStyle soundButtonStyle = new GUIStyle(buttonStyle);
		soundButtonStyle.name = "soundOnButton";
		soundButtonStyle.active.background = soundOn;
		soundButtonStyle.onActive.background = soundOn;
		soundButtonStyle.normal.background = soundOn;
		soundButtonStyle.onNormal.background = soundOn;
		soundButtonStyle.hover.background = soundOn;
		soundButtonStyle.onHover.background = soundOn;
		soundButtonStyle.fontSize = Mathf.RoundToInt(height * 2);
		
		GUIStyle soundButtonOffStyle = new GUIStyle(soundButtonStyle);
		soundButtonOffStyle.name = "soundOffButton";
		soundButtonOffStyle.active.background = soundOff;
		soundButtonOffStyle.onActive.background = soundOff;
		soundButtonOffStyle.normal.background = soundOff;
		soundButtonOffStyle.onNormal.background = soundOff;
		soundButtonOffStyle.hover.background = soundOff;
		soundButtonOffStyle.onHover.background = soundOff;
		
		GuiSkin.customStyles = new GUIStyle[CustomStyles.MaxStyles];
		GuiSkin.customStyles[CustomStyles.TopLabel] = topLabelStyle;
		GuiSkin.customStyles[CustomStyles.MiddleLabel] = middleLabelStyle;
		GuiSkin.customStyles[CustomStyles.ScoreShadowLabel] = scoreShadowStyle;
		GuiSkin.customStyles[CustomStyles.ScoreLabel] = scoreStyle;
		GuiSkin.customStyles[CustomStyles.Loading] = fogStyle;
		GuiSkin.customStyles[CustomStyles.LoadingLabel] = loadingStyle;
		GuiSkin.customStyles[CustomStyles.SoundOnButton] = soundButtonStyle;
		GuiSkin.customStyles[CustomStyles.SoundOffButton] = soundButtonOffStyle;
	} // InitGUISkin
	
} // GUIBehaviour
