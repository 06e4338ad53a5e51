/*
 * Mode with no behavior beyond what it inherits from AMode.
 */
using Velletra.Base.Settings;

public class ExplorerMode : AMode
{
    
}
