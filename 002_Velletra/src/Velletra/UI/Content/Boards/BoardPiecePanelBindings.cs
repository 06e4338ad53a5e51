/*
 * Publishes a board piece's width and height as fixed float settings, taken from the given size
 * when Setup runs.
 */
using UnityEngine;

namespace Velletra.UI.Content.Boards
{
    public class BoardPiecePanelBindings : MenuBindingsAttachment
    {
        public void Setup(Vector2 size, GameObject contents)
        {
            floats["PieceWidth"] = new Base.Settings.Setting<float>(size.x);
            floats["PieceHeight"] = new Base.Settings.Setting<float>(size.y);
        }
    }
}
