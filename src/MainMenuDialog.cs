/*
 * Offers difficulty choice, achievements, top scores and exit. Each difficulty button closes the
 * menu. If the last game has finished, it shows the loading overlay and restarts with that
 * difficulty; otherwise it starts a new game through ScoreBoard.NewGame. Achievements and top
 * scores open the Social UI but leave the menu open.
 */
using UnityEngine;
/// <summary>
/// Main menu dialog.
/// </summary>
public class MainMenuDialog : Dialog
{
    /// <summary>
    /// Create this instance.
    /// </summary>
    public void Create() {
        Create("TAPPY BIRD");
    }
	
	/// <summary>
	/// Measure the specified m.
	/// </summary>
	/// <param name='m'>
	/// M.
	/// </param>
	protected override Vector2 Measure (Measurer m) {
		m.Add("EASY", GuiSkin.button);
	m.Add("NORMAL", GuiSkin.button);
	m.Add("HARD", GuiSkin.button);
		// This spacer is half the button vertical padding, and Render fills the same gaps with
		// flexible space.
		m.Add(new Vector2(1, GuiSkin.button.padding.vertical / 2));
	m.Add("ACHIEVEMENTS", GuiSkin.button);
	m.Add("TOP SCORES", GuiSkin.button);
		m.Add(new Vector2(1, GuiSkin.button.padding.vertical / 2));
	m.Add("EXIT", GuiSkin.button);
		m.Padding (GuiSkin.box.padding);

		return m.GetSize();
	}

    /// <summary>
    /// Render this instance.
    /// </summary>
    protected override bool Render()
    {
		bool res = false;
		// Read once per frame before the buttons, so every branch chooses between restart and new
		// game from the same state.
		bool gameFinished = ScoreBoard.GameFinished;
    GUILayout.BeginVertical();
    if (GUILayout.Button("EASY")) {
        res = true;
				if (gameFinished) {
			Loading();
		ScoreBoard.Restart(Difficulty.Easy);
		}
				else
						ScoreBoard.NewGame (Difficulty.Easy);
    }

    if (GUILayout.Button("NORMAL")) {
		res = true;
				if (gameFinished) {
			Loading();
		ScoreBoard.Restart(Difficulty.Normal);
		}
		else
						ScoreBoard.NewGame (Difficulty.Normal);
    }

    if (GUILayout.Button("HARD")) {
		res = true;
				if (gameFinished) {
			Loading();
		ScoreBoard.Restart(Difficulty.Hard);
		}
		else
						ScoreBoard.NewGame (Difficulty.Hard);
    }

    GUILayout.FlexibleSpace();
    if (GUILayout.Button("ACHIEVEMENTS")) {
        Social.ShowAchievementsUI();
    }

    if (GUILayout.Button("TOP SCORES")) {
        Social.ShowLeaderboardUI();
    }

    GUILayout.FlexibleSpace();
    // Also returns true, so the menu is hidden while the quit coroutine waits a frame before
    // quitting.
    if (GUILayout.Button("EXIT")) {
        res = true;
        Quit();
    }

    GUILayout.EndVertical();

		return res;
    } // Render
} // MainMenuDialog
