/*
 * Ends a level when an object tagged Ball enters this trigger and rates the player by how few
 * lines were drawn. Score rises by one per DrawCurve line while enabled and by one more at the
 * goal. The goal then saves the next level's unlock flag and this level's score, plays an effect
 * and sound after 0.3 seconds, and opens the winner panel with stars after 2 seconds. The
 * remaining handlers reload, advance or leave the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinnerScript : MonoBehaviour {
    public Text levelNameText;
    public GameObject WinnerPanel;
    public string levelToLoad;
    public string currentLevel;
    public int score;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public GameObject levelCompleteEffect;
    AudioSource audio;
    public AudioClip winningSound;

    void Start() {
        levelNameText.text = currentLevel;

        audio = GetComponent<AudioSource>();
    }
    void OnEnable() {
		DrawCurve.OnScoreIncrease += OnScoreIncrease;
	}
	
	void OnDisable() {
		DrawCurve.OnScoreIncrease -= OnScoreIncrease;
	}

    void OnScoreIncrease() {
        score++;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Ball") {
            score++; // For every level, this score variable is incremented 
            StartCoroutine(ShowWinnerPanel());
            // The unlock flag keyed by levelToLoad is what OnClickPlayNextButton and the
            // level-select screen read.
            PlayerPrefs.SetInt(levelToLoad, 1);
            PlayerPrefs.SetInt(currentLevel + "_score", score);
            StartCoroutine(WinEffect(other.gameObject));
        }
    }
    
     IEnumerator WinEffect(GameObject other) {
    
        yield return new WaitForSeconds(0.3f);
        Instantiate(levelCompleteEffect, other.transform.position, Quaternion.Euler(-90, 0, 0));
        audio.clip = winningSound;
        audio.Play();
        
    }

    IEnumerator ShowWinnerPanel() {
        yield return new WaitForSeconds(2f);
        WinnerPanel.SetActive(true);
        yield return new WaitForSeconds(.2f);
        // Starting from zero, one drawn line gives a score of 2 and three stars; three lines give
        // 4 and one star.
        if (score == 2 || score == 1) {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        } else if (score == 3) {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(false);
        } else if (score >= 4) {
            star1.SetActive(true);
            star2.SetActive(false);
            star3.SetActive(false);
        }
    }

    public void OnClickPlayNextButton() {
        if (PlayerPrefs.GetInt(levelToLoad) == 1) {
            SceneManager.LoadScene(levelToLoad);
        }
    }
    public void OnClickSelectLevelButton() {
        SceneManager.LoadScene(1);
    }
    public void OnClickHomeButton() {
        // Removes the object tagged Sound before the menu scene loads.
        GameObject sound = GameObject.FindGameObjectWithTag("Sound");
        Destroy(sound);
        SceneManager.LoadScene(0);
    }
    public void OnCLickRefreshButton() {
        SceneManager.LoadScene(currentLevel);
    }
    public void OnClickBackButton() {
        SceneManager.LoadScene(1);
    }
}
