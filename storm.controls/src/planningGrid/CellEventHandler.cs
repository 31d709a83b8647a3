/*
 * Public delegate for cell events such as ICellSource.CellUpdated.
 */
namespace storm.controls.planningGrid
{
    public delegate void CellEventHandler(object sender, CellEventArgs e);
}
