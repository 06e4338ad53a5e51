/*
 * Declares an empty menu bindings attachment that adds no bindings or handlers of its own.
 */
namespace Velletra.UI.Content
{
    public class MainMenuContextMenuBindings : MenuBindingsAttachment
    {
    }
}
