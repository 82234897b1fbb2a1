/*
 * Builds one level-select button per levelList entry and sets its label, lock image,
 * interactability, stars and click handler from PlayerPrefs. The key "Level " plus the label holds
 * the unlock flag, and that key plus "_score" holds the saved score; WinnerScript writes both when
 * its level names take this form. After all buttons exist, SavedAll writes each button's unlock
 * value back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelScript : MonoBehaviour {

    


    public GameObject ButtonPrefab;
    public Transform buttonPos;
    [System.Serializable]
    public class Levels
    {
        public string levelText;
        public int unlocked;
        public bool isIntractable;
    }
    public List<Levels> levelList;
    
    void Start() {

        FillList();
    }
    void FillList() {

        foreach (var item in levelList) {
            GameObject button = Instantiate(ButtonPrefab, buttonPos);
            LevelButtonInfo buttonInfo = button.GetComponent<LevelButtonInfo>();
            buttonInfo.levelText.text = item.levelText;
            if (buttonInfo.levelText.text == "1") {
                buttonInfo.LockedImage.SetActive(false);
            }
            // GetInt gives 0 for a missing key, so levels never saved keep their inspector values.
            if (PlayerPrefs.GetInt("Level " + buttonInfo.levelText.text) == 1 ) {
                item.unlocked = 1;
                item.isIntractable = true;
                buttonInfo.LockedImage.SetActive(false);
            }

            buttonInfo.unlockecd = item.unlocked;

            buttonInfo.GetComponent<Button>().interactable = item.isIntractable;

            // Each iteration has its own buttonInfo, so each button loads the scene named after
            // its own label.
            buttonInfo.GetComponent<Button>().onClick.AddListener(() => {
                LoadSelectedLevel("Level " + buttonInfo.levelText.text);
            });

            // Fewer points mean more stars: 1 or 2 shows three, 3 shows two, 4 or more shows one;
            // 0 leaves the prefab's stars as they are.
            int getStars = PlayerPrefs.GetInt("Level " + buttonInfo.levelText.text + "_score");
            if (getStars == 2 || getStars == 1) {
                buttonInfo.star1.SetActive(true);
                buttonInfo.star2.SetActive(true);
                buttonInfo.star3.SetActive(true);
            } else if (getStars == 3) {
                buttonInfo.star1.SetActive(true);
                buttonInfo.star2.SetActive(true);
                buttonInfo.star3.SetActive(false);
            } else if (getStars >= 4) {
                 buttonInfo.star1.SetActive(true);
                buttonInfo.star2.SetActive(false);
                buttonInfo.star3.SetActive(false);
            }
        }
        SavedAll();
    }

    void SavedAll() {
        GameObject[] levelButtons = GameObject.FindGameObjectsWithTag("LevelButton");

        foreach (GameObject item in levelButtons) {
            LevelButtonInfo info = item.GetComponent<LevelButtonInfo>();
            PlayerPrefs.SetInt("Level " + info.levelText.text, info.unlockecd);
        }
    }

    void DeleteAll() {
        PlayerPrefs.DeleteAll();
    }

    void LoadSelectedLevel(string value) {
        Application.LoadLevel(value);
    }

    
    public void OnClickBackButton() {
        SceneManager.LoadScene(0);
    }
}
