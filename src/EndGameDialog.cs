/*
 * Shows the end-of-round panel with difficulty, score and best score, plus leaderboard, share and
 * menu buttons, and a separate Start Again button drawn below the panel. Measure splits the
 * measured size into filledRect for the panel and btnRect for that button. Show replaces the base
 * layout so that both areas are drawn inside groupRect. It reports closing by returning true,
 * either from MENU in Render or from Start Again in Show.
 */
using UnityEngine;
/// <summary>
/// End game dialog.
/// </summary>
public class EndGameDialog : Dialog
{
		/// <summary>
		/// The filled rect.
		/// </summary>
		private Rect filledRect;

		/// <summary>
		/// The button rect.
		/// </summary>
		private Rect btnRect;

		/// <summary>
		/// Create this instance.
		/// </summary>
		public void Create ()
		{
				Create ("DIED!");
				// Time keeps running while this dialog is up, since ShowDialog sets timeScale to
				// zero only for dialogs with PauseGame set.
				PauseGame = false;
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public override bool Show ()
		{
				GUI.BeginGroup (groupRect);
				GUILayout.BeginArea (filledRect, GuiSkin.box);
				GUILayout.Label (Title, GuiSkin.customStyles [CustomStyles.TopLabel]);
				bool isClose = Render ();
				GUILayout.EndArea ();
				GUILayout.BeginArea (btnRect);
				GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace ();
				if (GUILayout.Button ("Start Again!")) {
						isClose = true;
			Loading ();
						ScoreBoard.Restart ();
				}
				GUILayout.FlexibleSpace ();
				GUILayout.EndHorizontal ();
				GUILayout.EndArea ();

				GUI.EndGroup ();
				return isClose;
		}
		
		/// <summary>
		/// Measure the specified m.
		/// </summary>
		/// <param name='m'>
		/// M.
		/// </param>
		protected override Vector2 Measure (Measurer m)
		{
				// Sizes come from fixed text, so they are set once at Create and do not follow the
				// length of the live score.
				m.Add ("DIFFICULTY: NORMAL", GuiSkin.label);
				m.Add ("SCORE: 100000", GuiSkin.label);
				m.Add ("MAX SCORE: 100000", GuiSkin.label);
				m.Add (new Vector2 (1, GuiSkin.button.padding.horizontal / 2));
				m.BeginHorizontal ();
				m.Add ("TOP SCORES", GuiSkin.button);
				m.Add (new Vector2 (GuiSkin.button.padding.horizontal / 2, 1));
				m.Add ("SHARE", GuiSkin.button);
				m.Add (new Vector2 (GuiSkin.button.padding.horizontal / 2, 1));
				m.Add ("MENU", GuiSkin.button);
				m.EndHorizontal ();
				m.Padding (GuiSkin.box.padding);

				Vector2 filledSize = m.GetSize ();

				m.BeginHorizontal ();
				m.Add ("START AGAIN!", GuiSkin.button);
				m.EndHorizontal ();
				Vector2 totalSize = m.GetSize ();

				filledRect = new Rect (0, 0, totalSize.x, filledSize.y);
				// The button area starts below the panel after the box vertical padding and takes
				// the remaining height: a panel of 300, a total of 360 and padding of 20 give y
				// 320 and height 60.
				btnRect = new Rect (0, filledRect.height + GuiSkin.box.padding.vertical, totalSize.x, totalSize.y - filledRect.height);

				return totalSize;
		}
		
		/// <summary>
		/// Render this instance.
		/// </summary>
		protected override bool Render() {
				bool res = false;
				GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.Label("DIFFICULTY: " + ScoreBoard.Difficulty);
				GUILayout.Label("SCORE: " + ScoreBoard.Score);
				GUILayout.Label(ScoreBoard.MaxScoreString);
				GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("TOP SCORES")) {
						Social.ShowLeaderboardUI();
				}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("SHARE")) {
						Share();
				}
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("MENU")) {
						res = true;
						ShowMainMenu();
				}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();

				return res;
		} // Render
} // EndGameDialog
