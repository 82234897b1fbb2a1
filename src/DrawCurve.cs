/*
 * Lets the player draw up to three lines with the left mouse button inside a rectangle marked by
 * four child transforms. Each press inside the rectangle spawns a Line, raises OnScoreIncrease and
 * uses one attempt; while the button stays down, Update feeds the clamped cursor to that Line
 * until release.
 */
using UnityEngine;
using UnityEngine.UI;


public class DrawCurve : MonoBehaviour
{
    public delegate void DrawCurveDelegate();
    public static event DrawCurveDelegate OnScoreIncrease;

    public GameObject linePrefabs;
    private Line activeLine;
    private Boundary playerBoundary;
    public Transform BoundaryHolder;
    GameObject go;
    public int attempts;
    public Text attemptsText;
    void Start()
    {
        // Children 0 to 3 must be the top, bottom, left and right markers in that order.
        playerBoundary = new Boundary(
            BoundaryHolder.GetChild(0).position.y, // up
            BoundaryHolder.GetChild(1).position.y, // down
            BoundaryHolder.GetChild(2).position.x, // left
            BoundaryHolder.GetChild(3).position.x); // right

        attempts = 3;
        attemptsText.text = "Attempts: " + attempts.ToString();
    }
    void Update()
    {
        // A press at zero attempts starts no line, so the count stays at zero or above.
        if (attempts <= -1)
        {
            print("No Attempts Left");
        }
        else
        {
            if (Input.GetMouseButtonDown(0) && attempts > 0)
            {
                Vector2 worldPosition =
                          Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (worldPosition.y < playerBoundary.Up && worldPosition.y > playerBoundary.Down
                    && worldPosition.x > playerBoundary.Left && worldPosition.x < playerBoundary.Right)
                {
                    go = new GameObject();
                    GameObject myLine = Instantiate(linePrefabs);
                    activeLine = myLine.GetComponent<Line>();


                    // Fired once per new line, so subscribers such as WinnerScript count lines
                    // drawn.
                    OnScoreIncrease();
                    myLine.transform.SetParent(go.transform);
                    attempts--;
                    if (attempts == -1)
                    {
                        attemptsText.text = "Attempts: " + (attempts+1).ToString();
                    }
                    else
                    {
                        attemptsText.text = "Attempts: " + attempts.ToString();
                    }

                }



            }
            if (Input.GetMouseButtonUp(0))
            {
                activeLine = null;

            }
            // Also runs in the press frame, so a new line gets its first point immediately.
            if (activeLine != null)
            {
                Vector2 worldPosition =
                          Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Keeps points inside the rectangle: with Left -5 and Right 5, a cursor at x 7
                // becomes x 5.
                Vector2 v = new Vector2(Mathf.Clamp(worldPosition.x, playerBoundary.Left, playerBoundary.Right), Mathf.Clamp(worldPosition.y, playerBoundary.Down, playerBoundary.Up));
                activeLine.UpdateLine(v);
            }
        }





    }

}
