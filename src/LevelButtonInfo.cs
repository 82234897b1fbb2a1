/*
 * Holds a level button's label, unlock value, stars and lock image for LevelScript.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelButtonInfo : MonoBehaviour {
	public Text levelText;
	public int unlockecd;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject LockedImage;
}
