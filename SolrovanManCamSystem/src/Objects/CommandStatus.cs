/*
 * Command status flag; Execute is 0, so it is the default value.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public enum CommandStatus
	{
        Execute = 0,
        NotExecute = 1
    }
}
