/*
 * Block fill states, each a distinct power of two from 1 to 512, so they can be tested as bit
 * masks.
 */
namespace storm.controls.planningGrid
{
  public enum MediaBlockFillType
  {
    NoBlock = 1,
    Empty = 2,
    Partial = 4,
    Full = 8,
    Weekend = 16,
    FullNoRelease = 32,
    PartialNoRelease = 64,
    NoBlockNoRelease = 128,
    Closed = 256,
    FailBlock = 512
  }
}
