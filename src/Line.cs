using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Line : MonoBehaviour {


	/*
	 * A line consists of a line renderer and an edge collider to
	 * define its position.
	 * We have a reference to our line renderer
	 * and edge collider
	 * and a list of edge positions of the line renderer.
	 */
	public LineRenderer lineRenderer;
	public EdgeCollider2D edgeCollider;
	/// <summary>
	/// Null until the first UpdateLine call. The null is how the first point is recognised.
	/// </summary>
	List<Vector2> points; // list of our edge points
	
	void Start() {
	


	}
	/// <summary>
	/// Points less than 0.1 world units from the last one are skipped, so holding the mouse still
	/// adds nothing.
	/// </summary>
	public void UpdateLine(Vector2 mousePosition) {
		// if the points are empty, create a new list of Vector2
		// and set the points where we are holding our mouse
		if (points == null) {
			points = new List<Vector2>();
			SetPoints(mousePosition);
			return;
		}	
		
		// To make our lines continuous, we only need to create an edge if our
		// last position is different from the current position
		// check the distance between our mouses
		if (Vector2.Distance(points.Last(), mousePosition) > 0.1f) {
			// now set the points
			SetPoints(mousePosition);
		}
	}
	
	void SetPoints(Vector2 mousePosition) {
		// everytime we call the Set Points, we add a new mouse position
		// and set our line renderer and edge collider points
		points.Add(mousePosition);
		// the position count is going to be our list count
		lineRenderer.positionCount = points.Count;
		/* Add a new position on the last position of the line renderer.
			 * That would the current mouse position
			 */
		lineRenderer.SetPosition(points.Count - 1, mousePosition);
		
		// Now we are going to define our collider points
		// we can only define EdgeCollider points as long as we have
		// multiple vector points
		// points.Count is our size of total points
		if (points.Count > 1) {
			// The collider gets a fresh copy of every point on each update. Until there are two
			// points, it keeps whatever points the prefab had.
			edgeCollider.points = points.ToArray();
		}
	}
}
