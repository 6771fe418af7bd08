/// <summary>
/// Direction of a swipe reported by SwipeDetection.
/// </summary>
public enum SwipeDirection { Left, Right, Up, Down }
