/*
 * Test screen that loads a Java class through JNI and shows, on every GUI pass, the integer
 * returned by its static getNumber method.
 */
using UnityEngine;

public class PluginTest : MonoBehaviour
{
	AndroidJavaClass pluginTestJavaClass = null;
	private Rect fullScreenRect;
	// Use this for initialization
	void Start () {
		// The calling thread must be attached to the Java VM before any Java class is used.
		UnityEngine.AndroidJNI.AttachCurrentThread();

		pluginTestJavaClass = new UnityEngine.AndroidJavaClass("ru.dorrilin.play.TappyBird.PluginTest");

		fullScreenRect = new Rect(10, 100, Screen.width - 10, Screen.height - 100);
	}

	void OnGUI()
	{
		if (pluginTestJavaClass != null)   //This if check is just included for good measure.
		{
			//This is the firts area of the GUILayout
			GUILayout.BeginArea(fullScreenRect);
			GUI.Label(new Rect(0, 0, fullScreenRect.width, fullScreenRect.height),
				 pluginTestJavaClass.CallStatic<int>("getNumber").ToString());
			//This ends the first area of the GUILayout
			GUILayout.EndArea();
		}
	}

}
