/*
 * Carries a runtime id, set once at construction; null is accepted.
 */
namespace TORBEVIA.Media
{
    public class CreatingParams : ICreatingParams
    {
        public string RuntimeId { get; private set; }

        public CreatingParams(string runtimeId)
        {
            RuntimeId = runtimeId;
        }
    }
}
