/*
 * Kind of data operation a form reports: none, load, save or remove.
 */
namespace RouterManualControl.CommonForms
{
    public enum AsyncEventType
    {
        None,
        LoadData,
        SaveData,
        RemoveData
    }
}
