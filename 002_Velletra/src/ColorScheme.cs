/// <summary>
/// The UI colour scheme the user picked; Default follows the product's own scheme.
/// </summary>
public enum ColorScheme
{
    Default,
    Dark,
    Light,
}
