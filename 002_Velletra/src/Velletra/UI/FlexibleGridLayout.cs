using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    /// <summary>
    /// A grid that always shows RowCount rows and ColumnCount columns, sizing its cells to fill the
    /// container it lies in (after padding and spacing); as a scroll view's content it grows to hold
    /// further rows, which scroll into view.
    /// </summary>
    public class FlexibleGridLayout : GridLayoutGroup
    {
        [SerializeField] private int rowCount = 1;
        [SerializeField] private int columnCount = 1;

        public int RowCount
        {
            get => rowCount;
            set
            {
                rowCount = Mathf.Max(1, value);
                SetDirty();
            }
        }

        public int ColumnCount
        {
            get => columnCount;
            set
            {
                columnCount = Mathf.Max(1, value);
                SetDirty();
            }
        }

        public override void CalculateLayoutInputHorizontal()
        {
            FitCells();
            base.CalculateLayoutInputHorizontal();
        }

        private void FitCells()
        {
            var rows = Mathf.Max(1, rowCount);
            var columns = Mathf.Max(1, columnCount);
            var size = ((RectTransform)rectTransform.parent).rect.size;
            var width = (size.x - padding.horizontal - spacing.x * (columns - 1)) / columns;
            var height = (size.y - padding.vertical - spacing.y * (rows - 1)) / rows;
            constraint = Constraint.FixedColumnCount;
            constraintCount = columns;
            cellSize = new Vector2(Mathf.Max(0f, width), Mathf.Max(0f, height));
        }
    }
}
