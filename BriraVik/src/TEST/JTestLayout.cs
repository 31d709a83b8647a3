/*
 * Test layout filled from id, title and pages; the pages are appended to Pages, and it starts
 * ready for air and not master.
 */
using NJM;
using NJM.Model;
using System.Collections.Generic;

namespace BriraVik.TEST
{
    /// <summary>
    /// Класс компоновки для тестирования.
    /// </summary>
    public class JTestLayout: CommonJmLayout
    {
        public JTestLayout(string id, string title, IEnumerable<JTestPage> pages)
        {
            Id = id;
            Title = title;
            Pages.AddRange(pages);
            ReadyForAir = true;
            Master = false;
        }
    }
}
