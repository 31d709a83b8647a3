/*
 * Declares a callback taking a GPOBitState, where NONE is the zero default.
 */
namespace D3Services
{
    public delegate void BitStateChange(GPOBitState state);
    
    public enum GPOBitState
    {
        NONE    = 0,
        HIGH    = 1,
        LOW     = 2
    }
}
