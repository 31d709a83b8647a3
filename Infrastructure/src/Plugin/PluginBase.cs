/*
 * Checks the name, falls back to the name when the title is empty and builds a PluginID per
 * instance from the name and a new GUID.
 */
using System;
using Contracts;
using Infrastructure.Prism;

namespace Infrastructure.Plugin
{
    /// <summary>
    /// Базовый класс для плагина 
    /// который не содержит визуального интефейса
    /// </summary>
    public abstract class PluginBase : NotificationObjectEx, IPlugin
    {
        protected PluginBase(string name, string title = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }

            Name = name;

            Title = string.IsNullOrEmpty(title) ? name : title;

            // For the name "Player" the ID is "Player." followed by a new GUID, so it differs for
            // each instance unless PluginID is set later.
            PluginID = $"{Name}.{Guid.NewGuid()}";
        }

        public string Name { get; private set; }

        public string Title { get; private set; }

        public string PluginID { get; set; }

        public virtual void ExecuteCommand(string name, object param)
        {
        }
    }
}
