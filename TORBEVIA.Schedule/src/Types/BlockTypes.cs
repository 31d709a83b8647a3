/*
 * Block kinds numbered 0 to 4; an unset value reads NewsBlock, not UndefinedBlock.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum BlockTypes
    {
        NewsBlock,
        MusicBlock,
        CommercialBlock,
        BroadcastBlock,

        UndefinedBlock

    }
}
