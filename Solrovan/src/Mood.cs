/*
 * Five-step mood scale from 1 (very sad) to 5 (very happy).
 */
namespace Solrovan
{
    public enum Mood
    {
        VerySad = 1,
        Sad     = 2,
        Neutral = 3,
        Happy   = 4,
        VeryHappy = 5
    }
}
