/// <summary>
/// The desktop (spectator) view the user is in, derived from the desktop movement setting; None
/// before a view is set.
/// </summary>
public enum CameraType
{
    None,
    Perspective,
    FirstPerson,
    FreeFloat,
    ThirdPersonShooter,
    ThirdPersonRPG,
    OrthoTopDown,
    OrthoLeftToRight,
    OrthoFrontToBack,
}
