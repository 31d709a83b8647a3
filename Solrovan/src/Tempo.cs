/*
 * Tempo scale from 2 (slow) to 4 (fast).
 */
namespace Solrovan
{
    public enum Tempo
    {
        Slow      = 2,
        Medium    = 3,
        Fast      = 4
    }
}
