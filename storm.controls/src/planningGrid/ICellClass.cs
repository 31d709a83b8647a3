/*
 * Per-cell behaviour: draws a cell's data, reports its preferred width, handles clicks and tells
 * whether it is selectable.
 */
using System.Drawing;

namespace storm.controls.planningGrid
{
    public interface ICellClass
    {
        void DrawCell(Graphics graphics, object data, Size size);
        int GetPreferredWidth(Graphics graphics, object data);
        bool HandleMouseClick(ICellSource source, int row, int column, object data, MouseClickInfo clickInfo);
        bool Selectable { get; }
    }
}
