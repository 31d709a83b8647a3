/*
 * Pairs a sequence number with a definition text; plain data with no validation of either value.
 */
namespace BriraVik.NewDesign.UndoRedoManagers.Managers.Support
{
    public class UndoActionDefinition
    {
        public int SequenceNumber { get; set; }
        public string Definition { get; set; }
       
        public UndoActionDefinition(int sequence_number, string definition)
        {
            SequenceNumber = sequence_number;
            Definition = definition;
        }
    }
}
