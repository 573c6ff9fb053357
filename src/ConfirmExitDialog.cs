using UnityEngine;
/// <summary>
/// Confirme exit dialog.
/// </summary>
public class ConfirmExitDialog : Dialog
{
		/// <summary>
		/// Create this instance.
		/// </summary>
		public void Create ()
		{
				Create ("EXIT");
		}

		/// <summary>
		/// Measure the specified m.
		/// </summary>
		/// <param name='m'>
		/// M.
		/// </param>
		protected override Vector2 Measure (Measurer m)
		{
				m.Add ("DO YOU REALLY WANT TO EXIT?", GuiSkin.label);

				m.BeginHorizontal ();
				m.Add ("NO", GuiSkin.button);
				m.Add ("YES", GuiSkin.button);
				m.EndHorizontal ();
				m.Padding (GuiSkin.box.padding);

				return m.GetSize ();
		}

		/// <summary>
		/// Render this instance.
		/// </summary>
		protected override bool Render ()
		{
				bool res = false;

				GUILayout.BeginVertical ();
				GUILayout.FlexibleSpace ();
				GUILayout.Label ("DO YOU REALLY WANT TO EXIT?", GuiSkin.customStyles [CustomStyles.MiddleLabel]);
				GUILayout.FlexibleSpace ();
				
		GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace ();
				if (Button ("NO"))
						res = true;
				GUILayout.FlexibleSpace ();
				if (Button ("YES")) {
						res = true;
						Quit ();
				}
				GUILayout.FlexibleSpace ();
				GUILayout.EndHorizontal ();
				GUILayout.EndVertical ();

				return res;
		} // Render
} // ConfirmExitDialog
