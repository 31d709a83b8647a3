/*
 * Carries one ph_link_types row: its id in DbItem, the text key Str_id and Name. DbItem is created
 * in both constructors, holding 0 when no id is given.
 */
using D3Model;


namespace NDB
{
    public class LinkTypeItem : ILinkTypeItem
    {
        public IDbItem DbItem { get; set; }

        public string Str_id { get; set; }

        public string Name { get; set; }

        public LinkTypeItem()
        {
            DbItem = new DbItem();
        }

        public LinkTypeItem(uint dbIdentity, string str_id, string name)
        {
            DbItem = new DbItem(dbIdentity);
            Str_id = str_id;
            Name = name;
        }
    }
}
