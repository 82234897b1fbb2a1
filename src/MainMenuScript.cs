/*
 * Menu button handlers: play loads build scene 1, and exit quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {

	public void OnClickPlayButton(){
        SceneManager.LoadScene(1);
	}

    public void OnClickRateUsButton() {
        Application.OpenURL("");
    }

    public void OnClickExitButton()
    {
        Application.Quit();
    }
}
