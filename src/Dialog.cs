using UnityEngine;

/// <summary>
/// Dialog.
/// </summary>
public abstract class Dialog
{
		/// <summary>
		/// The gui behaviour.
		/// </summary>
		private static GUIBehaviour guiBehaviour;
		/// <summary>
		/// The group rect.
		/// </summary>
		protected Rect groupRect;
		/// <summary>
		/// The rect.
		/// </summary>
		protected Rect rect;

		/// <summary>
		/// Measure the specified m.
		/// </summary>
		/// <param name="m">M.</param>
		protected abstract Vector2 Measure(Measurer m);
		/// <summary>
		/// Render this instance.
		/// </summary>
		protected abstract bool Render();
		
		/// <summary>
		/// Gets the GUI skin.
		/// </summary>
		/// <value>
		/// The GUI skin.
		/// </value>
		protected GUISkin GuiSkin {
			get {
				return guiSkin;
			}
		}
		
		/// <summary>
		/// Quit this instance.
		/// </summary>
		protected void Quit()
		{
				guiBehaviour.Quit ();
		}
		
		/// <summary>
		/// Share this instance.
		/// </summary>
		protected void Share()
		{
				guiBehaviour.Share ();
		}
		
		
		/// <summary>
		/// Takes the screenshot.
		/// </summary>
		protected void TakeScreenshot()
		{
				guiBehaviour.TakeScreenshot ();
		}
		
		/// <summary>
		/// Loading this instance.
		/// </summary>
		protected void Loading()
		{
				guiBehaviour.Loading (true);
		}	
	
		/// <summary>
		/// Shows the main menu.
		/// </summary>
		protected void ShowMainMenu()
		{
				guiBehaviour.ShowMainMenu ();
		}
		
		/// <summary>
		/// The pause game.
		/// </summary>
		private bool pauseGame = true;

		/// <summary>
		/// The hide additional UI.
		/// </summary>
		private bool hideAdditionalUI = true;

		/// <summary>
		/// The size.
		/// </summary>
		private Vector2 size;
		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>
		/// The size.
		/// </value>
		public Vector2 Size {
				get {
						return size;
				}
		}

		/// <summary>
		/// The location.
		/// </summary>
		private Vector2 location;

		/// <summary>
		/// The title.
		/// </summary>
		private string title;
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title {
				get {
						return title;
				}
				set {
						title = value;
				}
		}
	

		/// <summary>
		/// The GUI skin.
		/// </summary>
		private static GUISkin guiSkin;

		
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Dialog"/> pause game.
		/// </summary>
		/// <value>
		/// <c>true</c> if pause game; otherwise, <c>false</c>.
		/// </value>
		public bool PauseGame {
			get {
				return pauseGame;
			}
			set {
				pauseGame = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Dialog"/> hide additional UI.
		/// </summary>
		/// <value>
		/// <c>true</c> if hide additional UI; otherwise, <c>false</c>.
		/// </value>
		public bool HideAdditionalUI {
			get {
				return hideAdditionalUI;
			}
			set {
				hideAdditionalUI = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>
		/// The location.
		/// </value>
		public Vector2 Location {
				get {
						return location;
				}
				set {
						location = value;
						groupRect = new Rect (location.x, location.y, size.x, size.y);
						rect = new Rect (0, 0, size.x, size.y);
				}
		}
		
		/// <summary>
		/// Places in center.
		/// </summary>
		/// <returns>
		/// The in center.
		/// </returns>
		public Dialog PlaceInCenter ()
		{
				Location = new Vector2 ((Screen.width - size.x) / 2, (Screen.height - size.y) / 2);
				return this;
		}
		
		/// <summary>
		/// Creates the window, measures it and places it in the center.
		/// </summary>
		/// <param name='title'>
		/// Title.
		/// </param>
		public Dialog Create (string title)
		{
				this.title = title;
				guiBehaviour = GameObject.Find ("Main Camera").GetComponent<GUIBehaviour> ();
				guiSkin = guiBehaviour.GuiSkin;
				Measurer m = new Measurer (Measurer.Direction.Vertical);
				m.Add (title, GuiSkin.customStyles [CustomStyles.TopLabel]);
				size = Measure (m);

				return PlaceInCenter ();
		}

		public static bool Button (string text, GUIStyle style)
		{
				if (GUILayout.Button (text, style)) {
						guiBehaviour.PlayClick ();
						return true;
				}
				return false;
		}
		
		public static bool Button (string text)
		{
				if (GUILayout.Button (text)) {
						guiBehaviour.PlayClick ();
						return true;
				}
				return false;
		}
		
		/// <summary>
		/// Show this instance.
		/// </summary>
		public virtual bool Show ()
		{
				GUI.BeginGroup (groupRect);
				GUILayout.BeginArea (rect, GuiSkin.box);
				GUILayout.Label (title, GuiSkin.customStyles [CustomStyles.TopLabel]);
				bool isClose = Render ();
				GUILayout.EndArea ();
				GUI.EndGroup ();
				return isClose;
		}
}
