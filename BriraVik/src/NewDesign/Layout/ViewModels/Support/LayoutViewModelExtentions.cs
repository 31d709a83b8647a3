/*
 * Extension methods that change a LayoutViewModel's pages while keeping its Pages view models and
 * its CurrentLayout model pages in step. Titles act as unique keys: adding or restoring a page
 * whose title is already present returns false.
 */
using System.Linq;
using NJM.Model;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Pages;

namespace BriraVik.NewDesign.Layout.ViewModels.Support
{
    public static class LayoutViewModelExtentions
    {
        public static bool CreatNewPage(this LayoutViewModel layout, PageViewModel page)
        {
            if (layout.Pages.Any(p => p.OriginalPage.Title == page.OriginalPage.Title))
                return false;

            layout.Pages.Add(page);
            layout.CurrentLayout.Pages.Add(page.OriginalPage);
            layout.SelectedPage = page;

            return true;
        }

        public static bool RestorePage(this LayoutViewModel layout, PageViewModel page, int page_index = -1)
        {
            // Restore is refused if the page or its title is already in either the view model list
            // or the model list.
            if (layout.Pages.Any(p => p == page || p.OriginalPage.Title == page.OriginalPage.Title))
                return false;

            if (layout.CurrentLayout.Pages.Any(p => p == page.OriginalPage || p.Title == page.OriginalPage.Title))
                return false;

            // -1 appends; any other index inserts at the same position in both lists, so their
            // orders stay matched.
            if (page_index == -1)
                layout.Pages.Add(page);
            else
                layout.Pages.Insert(page_index, page);
            
            if (page_index == -1)
                layout.CurrentLayout.Pages.Add(page.OriginalPage);
            else
                layout.CurrentLayout.Pages.Insert(page_index, page.OriginalPage);
            // Buttons are loaded only on restore; CreatNewPage does not call LoadButtons.
            layout.LoadButtons(page);

            layout.SelectedPage = page;
            return true;
        }

        public static System.Collections.Generic.List<PageViewModel> GetSelectedPages(this LayoutViewModel layout)
        {
            return layout.Pages.Where(c => c.IsSelected).ToList();
        }

        public static void DeletePage(this LayoutViewModel layout, PageViewModel page)
        {
            if (!layout.Pages.Contains(page))
                return;

            if (layout.Pages.Contains(page))
                layout.Pages.Remove(page);

            if (layout.CurrentLayout.Pages.Contains(page.OriginalPage))
                layout.CurrentLayout.Pages.Remove(page.OriginalPage);

            // Button view models are matched to the page by reference to their OriginalButton and
            // removed from both the layout and rendering lists.
            foreach (var original_button in page.OriginalPage.Buttons)
            {
                var button = layout.LayoutButtons.FirstOrDefault(x => x.OriginalButton == original_button);
                if (button == null)
                    continue;

                if (layout.LayoutButtons.Contains(button))
                    layout.LayoutButtons.Remove(button);

                if (layout.RenderingButtons.Contains(button))
                    layout.RenderingButtons.Remove(button);
            }

            // Selects the first remaining page, or null when none is left, then refreshes which
            // buttons render.
            layout.SelectedPage = layout.Pages.FirstOrDefault();
            layout.UpdateRenderingButtonsVisibility();
        }
    }
}
