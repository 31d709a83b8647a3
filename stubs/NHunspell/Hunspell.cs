// Stand-in for NHunspell.Hunspell (NHunspell is not served): loads a Hunspell .aff/.dic pair and
// checks words, handing the work to the WeCantSpell.Hunspell package.
using WeCantSpell.Hunspell;

namespace NHunspell
{
    public class Hunspell
    {
        private readonly WordList _wordList;

        public Hunspell(string affFile, string dictFile)
        {
            _wordList = WordList.CreateFromFiles(dictFile, affFile);
        }

        public bool Spell(string word)
        {
            return _wordList.Check(word);
        }
    }
}
