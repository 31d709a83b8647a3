namespace D3Administration
{
    /// <summary> A built-in group: its string id (the group's login) and the name it is shown under. </summary>
    public class GroupStrID
    {
        public string StrId { get; set; }

        public string Name { get; set; }
    }
}
