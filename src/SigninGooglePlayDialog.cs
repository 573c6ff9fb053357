using UnityEngine;
/// <summary>
/// Signin google play dialog.
/// </summary>
public class SigninGooglePlayDialog : Dialog
{
	/// <summary>
	/// Create this instance.
	/// </summary>
	public void Create() {
		Create("GOOGLE PLAY SERVICES");
	}
	
	/// <summary>
	/// Measure the specified m.
	/// </summary>
	/// <param name='m'>
	/// M.
	/// </param>
	protected override Vector2 Measure (Measurer m) {
		m.Add("Opening Play Services by Google.", GuiSkin.label);
		m.Add("Please sign in.", GuiSkin.label);

		m.Add ("MMM", GuiSkin.label);

		return m.GetSize();
	}
	

	/// <summary>
	/// Render this instance.
	/// </summary>
	protected override bool Render() {
		bool res = false;
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Opening Play Services by Google", GuiSkin.customStyles[CustomStyles.MiddleLabel]);
		GUILayout.FlexibleSpace();
		GUILayout.Label("Please sign in", GuiSkin.customStyles[CustomStyles.MiddleLabel]);
		GUILayout.EndVertical();

		return res;
	} // Render
	
} // SigninGooglePlayDialog
