/*
 * Backs the context menu of a tagged object: it stores the object's id and requests deletion, then
 * closes the menu once the request completes.
 */
using Velletra.Comm.Prop;
using Velletra.UI.Content;

namespace Velletra.UI
{
    public class ContextMenuTag : MenuBindingsAttachment
    {
        private PropertyId id;
        
        /// <summary>
        /// This must be called before `DeleteRequest`, which uses the stored id.
        /// </summary>
        public void Setup(PropertyId objectIdLive)
        {
            id = objectIdLive;
        }
        
        public void DeleteRequest(VelletraPointerEvent cpe)
        {
            ObjectActions.RequestDelete(cpe.Context, id, null, () =>
            {
                // The context menu is closed only from the completion callback, so it stays open
                // until the delete request completes.
                cpe.Context.Get<IContextMenuPlacer>()
                    .CloseContextMenu();
            });
        }
    }
}
