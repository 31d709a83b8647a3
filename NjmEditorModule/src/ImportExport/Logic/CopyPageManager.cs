/*
 * Copies selected pages into a target layout, adds a postfix to each copy's title and saves the
 * layout once at the end. If any new title already exists in the target, it shows an error and
 * copies nothing. Each page is deep-copied by a DataContract round trip, then gets an empty Id and
 * fresh button ids, and may lose its master link. A map from old to new button ids then rewrites
 * next-button links on the new pages and drops links to buttons outside the layout. Every message
 * box goes through the caller's dispatcher action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using NJM.Model;
using NjmEditorModule.Properties;
using BriraVik.NewDesign.Buttons.ViewModels;
using NetHelpers.Serialization;

namespace NjmEditorModule.ImportExport.Logic
{
    internal class CopyPageManager
    {
        private readonly IManager _njmManager;

        public CopyPageManager(IManager njm_manager)
        {
            _njmManager = njm_manager;
        }

        public void CopySelectedPages(List<IPage> pages, String id, String current, String postfix, Action<Action> ui_dispatcher_action)
        {
            ILayout layout = _njmManager.LoadLayout(id);

            // Example: titles "Intro" and "Outro" with postfix " 2" give "Intro 2" and "Outro 2";
            // if the target already has "Intro 2", nothing is copied.
            List<String> new_names = pages.Select(p => p.Title + postfix).ToList();
            // Only titles already in the target are compared; two selected pages with the same
            // title are not caught here.
            List<String> duplicated_pages = layout.Pages.Where(p => new_names.Contains(p.Title)).Select(p => p.Title).ToList();
            if (duplicated_pages.Any())
            {
                StringBuilder sb = new StringBuilder(Environment.NewLine);
                sb.Append(Environment.NewLine);
                duplicated_pages.ForEach(s => sb.Append(s + ", "));
                // This cuts off the trailing ", ", so the inserted text looks like two line breaks
                // followed by "Intro 2, Outro 2".
                sb.Remove(sb.Length - 2, 2);
                ui_dispatcher_action(() => MessageBox.Show(
                    String.Format(Resources.mbDuplicatedPageTitle, sb),
                    BriraVik.Properties.Resources.mbTitleError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error));
                // The layout is left unchanged and unsaved.
                return;
            }
            
            // Old button id mapped to its new id, filled by CopyPage and shared across all pages,
            // so links between copied pages can be rewritten after every page is copied.
            Dictionary<string, string> buttons = new Dictionary<string, string>();

            foreach (var page in pages)
            {
                // When convert is true, the copy's MasterId is cleared and it becomes an ordinary
                // page.
                bool convert = false;

                if (page.MasterId != null)
                {
                    // если на текущем слое - оставляем мастер
                    if (id.Equals(current))
                    {
                        convert = true;
                    }
                    // если поместили на мастер слой - оставляем мастер
                    else if (layout.Master)
                    {
                        convert = true;
                    }
                    else
                    {
                        RestoreAction action = RestoreAction.Unknown;
                        string page_title = page.Title;

                        // The dispatcher action must run synchronously for action to be set before
                        // it is read below; if it returns first, action stays Unknown and the page
                        // is converted.
                        ui_dispatcher_action(() =>
                        {
                            String title = Resources.masterPageCopyingTitle;
                            String message = String.Format(Resources.masterPageCopyingMessage, page_title);
                            MessageBoxResult result = MessageBox.Show(message, title, MessageBoxButton.YesNo);

                            action = (result == MessageBoxResult.Yes) ? RestoreAction.Keep : RestoreAction.Rename;
                        });

                        if (action == RestoreAction.Keep)
                        {
                            if (layout.Pages != null)
                            {
                                bool duplicate = false;

                                foreach (IPage page_model in layout.Pages)
                                {
                                    if (page_model.MasterId == page.MasterId)
                                    {
                                        duplicate = true;
                                        break;
                                    }
                                }

                                // Keeping the master link skips the page entirely when the target
                                // already has a page with the same MasterId, so that master
                                // appears there at most once.
                                if (duplicate)
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            convert = true;
                        }
                    }
                }

                CopyPage(page, layout, postfix, convert, buttons);
            }
            // Links are rewritten only after all copies exist, so a link to a button on a page
            // copied later is still mapped.
            UpdateButtonLinks(layout, buttons);

            _njmManager.SaveLayout(layout);
        }

        /// <summary>
        /// Deep copy is done by serializing and deserializing with the page type, the types of
        /// its buttons and FontInfo as known types.
        /// </summary>
        private void CopyPage(IPage page, ILayout layout, String postfix, bool convert, Dictionary<string, string> buttons)
        {
            // нет способа сделать глубокое копирование, поэтому сериализация-десериализация
            Type page_type = page.GetType();
            // Button types are gathered only when the first button is non-null; when it is null,
            // no button types are added, even if later buttons exist.
            IButton first_button = page.Buttons != null ? page.Buttons.FirstOrDefault() : null;
            List<Type> known_types = new List<Type>
            {
                page_type
            };
            if (first_button != null)
            {
                known_types.AddRange(page.Buttons.Where(b => b != null).Select(b => b.GetType()).Distinct());
            }
            known_types.Add(typeof (FontInfo));
            IPage new_page = (SerializationHelper.DeserializeDataContractFromString(page_type,
                SerializationHelper.SerializeDataContractToString(page,known_types) ,
                known_types)) as IPage;
            // An empty Id marks the copy as new; UpdateButtonLinks relies on this to find the
            // pages whose links it rewrites.
            new_page.Id = "";
            new_page.Title += postfix;
            if (convert)
            {
                new_page.MasterId = null;
            }
            
            if (new_page.Buttons != null)
            {
                foreach (IButton button in new_page.Buttons)
                {
                    // A button with a null Id keeps it and is not put in the map.
                    if (button.Id != null)
                    {
                        String new_button_id = BaseButtonViewModel.NewButtonID;
                        // Add throws ArgumentException if an old id is already mapped, for example
                        // when the same button id occurs on two copied pages.
                        buttons.Add(button.Id, new_button_id);
                        button.Id = new_button_id;
                    }
                }
            }
            
            layout.Pages.Add(new_page);
        }

        private void UpdateButtonLinks(ILayout layout, Dictionary<string, string> buttons)
        {
            if (layout.Pages == null)
            {
                return;
            }
            foreach (IPage page in layout.Pages)
            {
                // Only pages with an empty Id have their links rewritten, which means the fresh
                // copies and any other page in the layout that has no Id yet.
                if (String.IsNullOrEmpty(page.Id) && page.Buttons != null)
                {
                    foreach (IButton button in page.Buttons)
                    {
                        UpdateButtonLinks(button.NextButtons, buttons, layout);
                    }
                }
            }
        }

        private void UpdateButtonLinks(IList<ButtonLink> next_buttons, Dictionary<string, string> buttons, ILayout layout)
        {
            if (next_buttons == null)
            {
                return;
            }
            List<ButtonLink> to_remove = new List<ButtonLink>();
            string new_id;
            foreach (ButtonLink link in next_buttons)
            {
                // A link to a copied button is redirected to the copy: with the map {"b1" to
                // "n7"}, a link to b1 becomes a link to n7.
                if (buttons.TryGetValue(link.BtnId, out new_id))
                {
                    link.BtnId = new_id;
                }
                else if (!IsInternalLink(link.BtnId, layout))
                {
                    to_remove.Add(link);
                }
            }
            // Removal happens after the loop, because removing from the list while enumerating it
            // would throw.
            foreach (ButtonLink link in to_remove)
            {
                next_buttons.Remove(link);
            }
        }

        private bool IsInternalLink(string id, ILayout layout)
        {
            if (layout.Pages == null)
            {
                return false;
            }
            foreach (IPage page in layout.Pages.Where(p => p.Buttons != null))
            {
                // A button with a null id never matches.
                if (page.Buttons.Any(b => String.Equals(b.Id, id)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
