/// <summary>
/// The desktop (spectator) view the user is in, derived from the desktop movement setting; None
/// before a view is set. The free perspective view (first person walk, flat movement, fly) goes by
/// three names in its callers.
/// </summary>
public enum CameraType
{
    None,
    Perspective,
    FirstPerson = Perspective,
    FreeFloat = Perspective,
    ThirdPersonShooter,
    ThirdPersonRPG,
    OrthoTopDown,
    OrthoLeftToRight,
    OrthoFrontToBack,
}
