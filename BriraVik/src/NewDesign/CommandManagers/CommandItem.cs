/*
 * Holds a command's action id, menu title and description together with a delegate that runs
 * against a LayoutViewModel; all four are set only in the constructor.
 */
using System;
using BriraVik.NewDesign.Layout.ViewModels;

namespace BriraVik.NewDesign.CommandManagers
{
    internal class CommandItem
    {
        public string ActionId
        {
            get;
            private set;
        }

        public string MenuTitle
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public Action<LayoutViewModel> Action
        {
            get;
            private set;
        }

        public CommandItem(string action_id, string menu_title, string description, Action<LayoutViewModel> action)
        {
            // Values, including nulls, are stored as given without checks.
            this.ActionId = action_id;
            this.MenuTitle = menu_title;
            this.Description = description;
            this.Action = action;
        }
    }
}
