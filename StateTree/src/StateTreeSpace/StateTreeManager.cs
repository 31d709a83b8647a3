/*
 * Exposes one process-wide root StateTreeSpace, created with an empty name on the first read of
 * Root; the private constructor blocks instances.
 */
namespace StateTree.StateTreeSpace
{
    public sealed class StateTreeManager
    {
        private static IStateTreeSpace RootStateTreeSpace;

        public static IStateTreeSpace Root
        {
            get
            {
                if (RootStateTreeSpace == null)
                    RootStateTreeSpace = new StateTreeSpace("");

                return RootStateTreeSpace;
            }
        }

        private StateTreeManager()
        {
        }
    }
}
