/// <summary>
/// The edges of the drawing area in world units, read by DrawCurve from the BoundaryHolder markers.
/// </summary>
public class Boundary {
    public float Up;
    public float Down;
    public float Left;
    public float Right;

    public Boundary(float up, float down, float left, float right) {
        Up = up;
        Down = down;
        Left = left;
        Right = right;
    }
}
