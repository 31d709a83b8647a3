/*
 * Merges an independent user-button page and its button view models into the current layout,
 * removes them again, and reloads the player with the result. Upload adds only buttons that are
 * not already present and adds the page once, marking it IndependentMode. Unload finds pages by
 * that flag and buttons by a non-null UserButtonPosition.
 */
using BriraVik.NewDesign.Layout.ViewModels;
using System.Linq;
using BriraVik.NewDesign.Pages;

namespace BriraVik.NewDesign.UserButtons.ViewModel.Support
{
    public static class LayoutViewModelExtentions
    {
        /// <summary>
        /// Uploads specified independent user buttons to current layout view.
        /// </summary>
        public static void UploadIndependentUserButtons(this LayoutViewModel layout, PageViewModel page_view_model)
        {
            // The missing buttons are collected in full before any is added to LayoutButtons.
            page_view_model.ButtonViewModels.Where(b => !layout.LayoutButtons.Contains(b)).ToList().ForEach(b => layout.LayoutButtons.Add(b));
            // IndependentMode is the marker UnloadIndependentUserButtons later uses to find this
            // page.
            if (!layout.CurrentLayout.Pages.Contains(page_view_model.OriginalPage))
            {
                page_view_model.OriginalPage.IndependentMode = true;
                layout.CurrentLayout.Pages.Add(page_view_model.OriginalPage);
            }

            UpdatePlayerLayout(layout);
        }

        /// <summary>
        /// Remove independent user buttons from current layout view.
        /// </summary>
        public static void UnloadIndependentUserButtons(this LayoutViewModel layout)
        {
            // Unload does nothing without a current layout; upload has no such check.
            if (layout.CurrentLayout == null)
                return;

            // Pages are collected first so that Pages is not changed while it is being enumerated.
            var added_pages = layout.CurrentLayout.Pages.Where(p => p.IndependentMode).ToList();
            added_pages.ForEach(p => layout.CurrentLayout.Pages.Remove(p));

            var user_button_view_models = layout.LayoutButtons.Where(b => b.OriginalButton.UserButtonPosition != null).ToList();
            user_button_view_models.ForEach(b => layout.LayoutButtons.Remove(b));
        }

        /// <summary>
        /// Reload player with current layout.
        /// </summary>
        public static void UpdatePlayerLayout(this LayoutViewModel layout)
        {
            // The player reloads the whole current layout, so every change made by upload takes
            // effect only through this call.
            layout.OriginalPlayer.LoadLayout(layout.CurrentLayout);
        }
    }
}
