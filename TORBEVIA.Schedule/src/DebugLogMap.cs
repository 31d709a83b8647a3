/*
 * Defines the state graph used to parse a text edit log: seven named states, pattern-driven
 * transitions and two numeric triggers. EditLogReader fires the triggers from its leave callback,
 * ValueEnd after a field value and BodyStart after the Block id field. The graph is built once in
 * the private constructor and shared through the static Map instance by every parser that ReadLog
 * creates.
 */
namespace TORBEVIA.Schedule
{
    using TORBEVIA.Diagnostics;
    using NetHelpers;

    public class DebugLogMap : ParserMachine.StateMap
    {
        public enum Triggers : int
        {
            BodyStart = 1,
            ValueEnd = 2
        }

        private DebugLogMap()
            : base()
        {
            AddState(new ParserMachine.State("Empty"));
            AddState(new ParserMachine.State("Record"));
            AddState(new ParserMachine.State("Header"));
            AddState(new ParserMachine.State("FieldName"));
            AddState(new ParserMachine.State("FieldValue"));
            AddState(new ParserMachine.State("Body"));
            AddState(new ParserMachine.State("Separator"));

            // A line of at least ten asterisks followed by CRLF opens a record from Empty. The
            // same pattern, seen from Body or Header, is declared with a null target.
            Run("Empty", @"^\*{10,}\r\n", "Record", "Началась запись D3");
            Run(new[] { "Body", "Header" }, @"^\*{10,}\r\n", null, "Начало заголовка");

            Run("Record", @"^", "+Header", "Заголовок записи");
            Run("Header", @"\S", "+FieldName", "Имя значения");
            Run("FieldName", @"\s*\:", "+Separator", "разделитель D2");
            Run("Separator", @"\S", "FieldValue", "Значение поля");
            Run("FieldValue", @"\r|\n", null, "Значение кончилось");
            Run("FieldName", Triggers.ValueEnd, null, "Поле кончилось");
            Run("Body", @"", null, "Закончился текст");
            Run("Header", @"", null, "Закончился текст");
            Run("Record", @"", null, "Закончился текст");
            
            Run("Header", Triggers.BodyStart, "Body", "Начало тела");
            
            MaximumStackDepth = 4;
            SetInitialState("Empty");
        }

        public static DebugLogMap Map = new DebugLogMap();
    }
}
