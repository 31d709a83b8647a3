/*
 * Holds an ordered list of MovieActionPlay entries and saves or loads it in an IValueContainer.
 * Keys take the form "movieActionPlayList\ActionsCount" and
 * "movieActionPlayList\movieActionPlay_{i}\Field". Load appends to whatever the list already
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.ManCamSystem.Objects
{
    public class MovieActionManager
    {
        string rootNodeName = "movieActionPlayList";
        string actionNodeName = "movieActionPlay";

        List<MovieActionPlay> movieActionPlayList = new List<MovieActionPlay>();

        #region Property
        public List<MovieActionPlay> MovieActionPlayList
        {
            get { return movieActionPlayList; }
            // Replaces the list object outright; later adds, saves and loads use the new list.
            set { movieActionPlayList = value; }
        }
        #endregion

        #region Constructor
        public MovieActionManager()
        {
        }

        #endregion

        #region API

        public void AddAction(MovieActionPlay actionPlay)
        {
            movieActionPlayList.Add(actionPlay);
        }

        /// <summary>
        /// MovieActionPlay does not override Equals, so this removes the first entry that is the
        /// same object.
        /// </summary>
        public void RemoveAction(MovieActionPlay actionPlay)
        {
            movieActionPlayList.Remove(actionPlay);
        }

        public void Clear()
        {
            movieActionPlayList.Clear();
        }

        public void Load(Solrovan.IValueContainer container)
        {
            // A null container leaves the list unchanged.
            if (container == null)
                return;

            int cnt = Convert.ToInt32(container.GetValue(String.Format("{0}\\ActionsCount", rootNodeName)));
            for (int idx = 0; idx < cnt; idx++)
            {
                // Example: idx 0 gives the key "movieActionPlayList\movieActionPlay_0\UserName".
                string store = String.Format("{0}_{1}", actionNodeName, idx);

                MovieActionPlay movieAciton = new MovieActionPlay();

                movieAciton.UserName = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\UserName", rootNodeName, store)));
                movieAciton.TitrationActionName = Convert.ToString(container.GetValue(String.Format("{0}\\{1}\\TitrationActionName", rootNodeName, store)));
                // Read as an integer, where 0 means false and any other value means true. Save
                // writes the bool itself, which Convert.ToInt32 turns into 1 or 0 if the container
                // returns it as a bool.
                movieAciton.UseAction = Convert.ToBoolean(Convert.ToInt32(container.GetValue(String.Format("{0}\\{1}\\UseAction", rootNodeName, store))));
                this.AddAction(movieAciton);
            }
        }

        public void Save(Solrovan.IValueContainer container)
        {
            if (container == null)
                return;

            // The count is written first; Load uses it to know how many entries to read.
            container.SetValue(String.Format("{0}\\ActionsCount", rootNodeName), movieActionPlayList.Count);
            for (int idx = 0; idx < movieActionPlayList.Count; idx++)
            {
                MovieActionPlay movieAciton = movieActionPlayList[idx];

                string store = String.Format("{0}_{1}", actionNodeName, idx);

                container.SetValue(String.Format("{0}\\{1}\\UserName", rootNodeName, store), movieAciton.UserName);
                container.SetValue(String.Format("{0}\\{1}\\TitrationActionName", rootNodeName, store), movieAciton.TitrationActionName);
                container.SetValue(String.Format("{0}\\{1}\\UseAction", rootNodeName, store), movieAciton.UseAction);
            }
        }
        #endregion
    }

    /// <summary>
    /// A new entry has empty names and UseAction set to true.
    /// </summary>
    public class MovieActionPlay
    {
        public string UserName = string.Empty;
        public string TitrationActionName = string.Empty;
        public bool UseAction = true;

        public MovieActionPlay()
        {
        }

        /// <summary>
        /// True only when both names are null or empty; UseAction is not considered.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(TitrationActionName);
        }
    }
}
