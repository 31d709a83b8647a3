/*
 * Maps 0 to "A" through 25 to "Z", and returns the decimal number otherwise, so 26 gives "26".
 */
namespace storm.controls.planningGrid
{
  public static class Alphabet
  {
    private static string[] alpha = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
    public static string GetAlpha(int i) { return (i < 0 || i >= alpha.Length) ? i.ToString() : alpha[i]; }
  }
}
