namespace MediaPlanner
{
    /// <summary>Reads a value of type T from a text, by the parsing method it is given.</summary>
    public class ParseValue<T>
    {
        public delegate bool TryParseHandler(string text, out T value);

        private readonly TryParseHandler tryParse;

        public ParseValue(TryParseHandler tryParse)
        {
            this.tryParse = tryParse;
        }

        public bool TryParse(string text, out T value)
        {
            return tryParse(text, out value);
        }
    }
}
