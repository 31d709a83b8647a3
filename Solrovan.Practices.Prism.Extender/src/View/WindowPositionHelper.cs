/*
 * Restores and saves a Window's position in a value-container tree under a WindowsPositions node,
 * with one child per window class name. Saving creates any missing nodes and serializes a fresh
 * WindowPosition into them. Loading walks the same path and returns quietly when any level is
 * missing, so a never-saved window keeps its own placement.
 */
using System;
using Solrovan.Serialization;

namespace Solrovan.Practices.Prism.Extender.View
{
    public class WindowPositionHelper
    {
        const String _windowPositionProperty = "WindowsPositions";

        public static void LoadPosition(IDialogWindow view, IValueContainer rootNode)
        {
            // The view must itself be a Window, since its position and type name are read straight
            // from it.
            if (view == null || view as System.Windows.Window == null)
            {
                throw new ArgumentException();
            }

            if (rootNode == null)
            {
                throw new ArgumentNullException();
            }

            var node = rootNode.FindNode(_windowPositionProperty);

            if (node == null) 
            {
                // no stored window position exists
                return;
            }

            var window = (System.Windows.Window)view;
            // Keyed by the short runtime type name, so all windows of one class, or same-named
            // classes in different namespaces, share one stored position.
            var propName = window.GetType().Name;
            var windowPositionNode = node.FindNode(propName);

            if (windowPositionNode == null) 
            {
                // no stored window position exists
                return;
            }

            var ser = new VCSerializer();
            var pos = ser.Deserialize<WindowPosition>(windowPositionNode);

            if (pos == null) 
            {
                // no stored window position exists
                return;
            }

            pos.SetValues((System.Windows.Window)view);
        }

        public static void SavePosition(IDialogWindow view, IValueContainer rootNode) {
            if (view == null || view as System.Windows.Window == null) {
                throw new ArgumentException();
            }

            if (rootNode == null) {
                throw new ArgumentNullException();
            }

            var node = rootNode.FindNode(_windowPositionProperty);

            if (node == null) {
                // Missing levels are created before serializing so Serialize always has a target
                // node.
                node = rootNode.CreateNode(_windowPositionProperty, String.Empty);
            }

            var window = (System.Windows.Window)view;
            var propName = window.GetType().Name;
            var windowPositionNode = node.FindNode(propName);

            if (windowPositionNode == null) {
                windowPositionNode = node.CreateNode(propName, String.Empty);
            }

            var pos = new WindowPosition((System.Windows.Window)view);
            var ser = new VCSerializer();

            ser.Serialize(pos, windowPositionNode);
        }
    }
}
