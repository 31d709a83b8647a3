/*
 * In-memory IManager that keeps five fixed groups and three generated layouts in lists and edits
 * them in place. Group and layout ids come from the one counter _idLast. ChangeGroups and
 * ChangeLayouts update entries matched by Id and append entries whose Id is empty after numbering
 * them, while the Delete methods remove entries by id. The remaining members return fixed values
 * such as null, 0 or true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NJM;
using NJM.Model;

namespace BriraVik.TEST
{
    public class JTestManager: IManager
    {
        public IEnumerable<INamedUnique> AvailablePlayers { get; private set; }

        private readonly List<GroupInfo> _groups = new List<GroupInfo>()
        {
            new GroupInfo() { Id = "1", Title = "Group 1" },
            new GroupInfo() { Id = "2", Title = "Group 2" },
            new GroupInfo() { Id = "3", Title = "Group 3" },
            new GroupInfo() { Id = "4", Title = "Group 4" },
            new GroupInfo() { Id = "5", Title = "Group 5" }
        };

        public readonly List<ILayoutInfo> Layouts = new List<ILayoutInfo>();
        /// <summary>
        /// Starts at the highest seeded group id; the constructor takes 6, 7 and 8 for its layouts,
        /// so the first group or layout added later gets 9.
        /// </summary>
        private int _idLast = 5;

        public JTestManager()
        {
            // Object initializers assign in order, so Id takes the incremented counter before
            // Title reads it: the first layout has Id "6" and Title "Layout 6". The three layouts
            // get 5, 8 and 3 generated pages.
            ILayout layout;
            // формируем набор тестовых компоновок
            layout = new CommonJmLayout() { Id = (++_idLast).ToString(), Title = string.Format("Layout {0}", _idLast)  };
            layout.Pages.AddRange(JTestPlayer.GeneratePages(5));
            Layouts.Add(layout);
            layout = new CommonJmLayout() { Id = (++_idLast).ToString(), Title = string.Format("Layout {0}", _idLast) };
            layout.Pages.AddRange(JTestPlayer.GeneratePages(8));
            Layouts.Add(layout);
            layout = new CommonJmLayout() { Id = (++_idLast).ToString(), Title = string.Format("Layout {0}", _idLast) };
            layout.Pages.AddRange(JTestPlayer.GeneratePages(3));
            Layouts.Add(layout);

            // Membership by group id: layout 6 is in groups 1 and 5, layout 7 in groups 2 and 4,
            // and layout 8 in group 3.
            Layouts[0].LayoutGroups = new List<string> { "1", "5" };
            Layouts[1].LayoutGroups = new List<string> { "2", "4" };
            Layouts[2].LayoutGroups = new List<string> { "3" };
        }

        public IPlayer GetPlayer(INamedUnique player_info)
        {
            throw new NotImplementedException();
        }

        public string SaveLayout(ILayout layout)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Получить информацию о группах компоновок.
        /// </summary>
        /// <returns>Набор объектов, описывающих группы компоновок.</returns>
        public IEnumerable<GroupInfo> GetGroups()
        {
            // Returns the stored list itself, so callers see later changes made by ChangeGroups
            // and DeleteGroups.
            return _groups;
        }

        /// <summary>
        /// Изменить группы компоновок.
        /// </summary>
        /// <param name="groups">Информация об измененных группах компоновок.</param>
        /// <returns>Измененные группы компоновок (с новыми идентификаторами).</returns>
        public IEnumerable<GroupInfo> ChangeGroups(IEnumerable<GroupInfo> groups)
        {
            // обновляем имеющиеся группы
            var existingGroups = groups.Join(_groups, g => g.Id, orig => orig.Id, (g, orig) => new{orig, g});
            // Pairs each incoming group with the stored group of the same Id and copies only
            // Title; an incoming non-empty Id that matches nothing is neither updated nor added.
            foreach (var g in existingGroups)
            {
                g.orig.Title = g.g.Title;
            }
            // добавляем новые
            foreach (var g in groups.Where(c => string.IsNullOrEmpty(c.Id)))
            {
                // The incoming object itself gets the next counter value and is stored by
                // reference, so the caller's object now carries the new Id.
                g.Id = (++_idLast).ToString();
                _groups.Add(g);
            }
            // Returns the incoming sequence, now with the assigned ids, not the full stored list.
            return groups;
        }

        public void DeleteGroups(IEnumerable<string> groups)
        {
            // Walks backwards so RemoveAt does not shift entries not yet checked; ids that are not
            // found are ignored.
            for (int i = _groups.Count - 1; i >= 0;i-- )
            {
                if (groups.Contains(_groups[i].Id))
                {
                    _groups.RemoveAt(i);
                }
            }
        }

        public IEnumerable<ILayoutInfo> GetLayouts(string[] uids = null)
        {
            // uids is not used; every stored layout is returned.
            return Layouts;
        }

        public IEnumerable<ILayoutInfo> GetUserButtonLayouts()
        {
            return new  ILayoutInfo[] { };
        }

        public IEnumerable<ILayoutInfo> ChangeLayouts(IEnumerable<ILayoutInfo> layouts)
        {
            // Same matching as ChangeGroups, but Title, ReadyForAir and Master are copied.
            var existingLayouts = layouts.Join(Layouts, g => g.Id, orig => orig.Id, (g, orig) => new { orig, g });
            foreach (var g in existingLayouts)
            {
                g.orig.Title = g.g.Title;
                g.orig.ReadyForAir = g.g.ReadyForAir;
                g.orig.Master = g.g.Master;
            }

            foreach (var g in layouts.Where(c => string.IsNullOrEmpty(c.Id)))
            {
                g.Id = (++_idLast).ToString();
                Layouts.Add(g);
            }
            // Unlike ChangeGroups, this returns the whole stored list.
            return Layouts;
        }

        public void DeleteLayouts(IEnumerable<string> layouts)
        {
            for (int i = Layouts.Count - 1; i >= 0; i--)
            {
                if (layouts.Contains(Layouts[i].Id))
                {
                    Layouts.RemoveAt(i);
                }
            }
        }


        public INamedUnique SelectMdbItem()
        {
            return null;
        }

        public long GetLastModificationTime(string layout_id)
        {
            return 0;
        }

        /// <summary>
        /// With three stored layouts the stamp is "3:0".
        /// </summary>
        public string GetLayoutsChangeStamp()
        {
            // As GetLastModificationTime, the test layouts carry no time: only their count changes the stamp.
            return Layouts.Count + ":0";
        }


        public string[] GetAvailableDevices()
        {
            throw new NotImplementedException();
        }

        public string[] GetAvailableRemoteDevices()
        {
            throw new NotImplementedException();
        }


        public ILayout LoadLayout(string id)
        {
            // Yields null when no layout has the id or when the matching entry is not an ILayout.
            return Layouts.FirstOrDefault(c => c.Id == id) as ILayout;
        }

        public IButton AddPhonogram(IButton btn)
        {
            throw new NotImplementedException();
        }

        public IButton EditPhonogram(IButton btn, string edit_ph_id)
        {
            throw new NotImplementedException();
        }

        public bool IsInitialized()
        {
            return true;
        }
    }
}
