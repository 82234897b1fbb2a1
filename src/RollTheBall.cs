/*
 * Sets the attached SurfaceEffector2D's speed to the configured value when the roll button is
 * pressed.
 */
using UnityEngine;

using UnityEngine.UI;

public class RollTheBall : MonoBehaviour {
    private SurfaceEffector2D surfaceEffector;
    public int speed;
    
    void Start() {
        surfaceEffector = GetComponent<SurfaceEffector2D>();
    }
	
    public void OnClickRollButton() {
        surfaceEffector.speed = speed;
    }
}
