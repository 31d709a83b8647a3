/*
 * Holds one substitution state together with a timestamp and text; GetItemsState returns these per
 * key.
 */
using System;

namespace TORBEVIA.Substitution.Base
{
    [Serializable]
    public struct SubstitutionStateContainer
    {
        public SubstitutionState State;
        public DateTime DateTime;
        public string Text;

        public SubstitutionStateContainer(SubstitutionState state, DateTime dateTime, string text)
        {
            State = state;
            DateTime = dateTime;
            Text = text;
        }

        /// <summary>
        /// Shared empty value: Unknown state, DateTime.MinValue and null text.
        /// </summary>
        [NonSerialized] public static readonly SubstitutionStateContainer NONE
            = new SubstitutionStateContainer(SubstitutionState.Unknown, DateTime.MinValue, null);
    }
}
