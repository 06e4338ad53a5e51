/// <summary>
/// Mode that adds nothing to the behavior inherited from AMode.
/// </summary>
public class EmptyMode : AMode
{
    
}
