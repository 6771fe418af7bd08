/// <summary>
/// Direction chosen with the rotate controls; ObjectTouched.setRotationDirection parses its name.
/// </summary>
public enum rotationDirection { left, right, up, down }
