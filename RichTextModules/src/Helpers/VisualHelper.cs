/*
 * Static helpers for walking WPF element trees. FindDescendant searches the visual tree downward
 * for an element of a given type. GetAllGlyphsImp flattens a subtree with FillVisuals, reads each
 * visual's drawing and wraps the glyph runs it finds in GlyphRunVisual records. The upward lookups
 * (TryFindParent, TryFindParentMy, GetSelfAndAncestors) all climb one step at a time through
 * GetParentObject, which prefers logical parents and falls back to the visual parent.
 */
using RichTextModules.Behaviors;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace RichTextModules.Helpers {
    public static class VisualHelper {
        public static T FindDescendant<T>(DependencyObject obj) where T : DependencyObject {
            if(obj == null)
                return default(T);
            int numberOfChildren = VisualTreeHelper.GetChildrenCount(obj);
            if(numberOfChildren == 0)
                return default(T);
            // Every direct child is tested before any recursion, so a matching immediate child
            // wins over a match deeper inside an earlier sibling; below that level the search is
            // depth-first in child order.
            for(var i = 0; i < numberOfChildren; i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if(child is T)
                    return (T)child;
            }
            for(var i = 0; i < numberOfChildren; i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T desiredDescendant = FindDescendant<T>(child);
                // T is constrained to a reference type, so default(T) is null and this is a null
                // check.
                if(desiredDescendant != default(T))
                    return desiredDescendant;
            }

            return default(T);
        }

        public static List<GlyphRunVisual> GetAllGlyphsImp(FrameworkElement root) {
            List<GlyphRunVisual> result = new List<GlyphRunVisual>();
            List<DependencyObject> visualObjects = new List<DependencyObject>();
            // FillVisuals adds root first and then every visual descendant in pre-order, so
            // results follow that traversal order.
            FillVisuals(root, ref visualObjects);
            for(var i = 0; i < visualObjects.Count; i++) {
                DrawingGroup drawing = VisualTreeHelper.GetDrawing((Visual)visualObjects[i]);
                if(drawing != null) {
                    // Only glyph runs sitting exactly one DrawingGroup below the visual's top
                    // drawing are collected; runs placed directly in the top drawing or nested
                    // deeper are skipped.
                    for(var j = 0; j < drawing.Children.Count; j++) {
                        if(drawing.Children[j] is DrawingGroup) {
                            DrawingGroup outerDrawingGroup = drawing.Children[j] as DrawingGroup;
                            if(outerDrawingGroup != null) {
                                for(var k = 0; k < outerDrawingGroup.Children.Count; k++) {
                                    if(outerDrawingGroup.Children[k] is GlyphRunDrawing) {
                                        GlyphRun run = (outerDrawingGroup.Children[k] as GlyphRunDrawing).GlyphRun;
                                        Visual v = (Visual)visualObjects[i];
                                        Rect bounds = (outerDrawingGroup.Children[k] as GlyphRunDrawing).Bounds;
                                        // Each record pairs the run with the visual whose drawing
                                        // contained it and with that GlyphRunDrawing's Bounds.
                                        result.Add(new GlyphRunVisual(run, v, bounds));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Recursion depth equals tree depth; the list is appended to, never reset.
        /// </summary>
        static void FillVisuals(DependencyObject current, ref List<DependencyObject> objects) {
            objects.Add(current);
            int count = VisualTreeHelper.GetChildrenCount(current);
            for(var i = 0; i < count; i++) {
                DependencyObject childVisual = VisualTreeHelper.GetChild(current, i);
                FillVisuals(childVisual, ref objects);
            }
        }
        /// <summary>
        /// The search starts at the parent, so child itself is never returned even if it is a T;
        /// null means the root was reached without a match.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject {
            DependencyObject parentObject = GetParentObject(child);

            if(parentObject == null)
                return default(T);
            var parent = parentObject as T;
            if(parent != null)
                return parent;
            return TryFindParent<T>(parentObject);
        }
        public static DependencyObject GetParentObject(DependencyObject child) {
            if(child == null)
                return null;
            // Content elements are not visuals, so their parent comes from ContentOperations, then
            // FrameworkContentElement.Parent, and the method returns here without ever asking
            // VisualTreeHelper.
            var contentElement = child as ContentElement;
            if(contentElement != null) {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if(parent != null)
                    return parent;

                var fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }
            var frameworkElement = child as FrameworkElement;
            if(frameworkElement != null) {
                // The logical parent is preferred; only when it is null does the code fall through
                // to the visual parent.
                DependencyObject parent = frameworkElement.Parent;
                if(parent != null)
                    return parent;
            }
            return VisualTreeHelper.GetParent(child);
        }
        /// <summary>
        /// The element itself, then each parent that GetParentObject finds, up to the root.
        /// </summary>
        public static IEnumerable<DependencyObject> GetSelfAndAncestors(this DependencyObject obj) {
            for(var current = obj; current != null; current = GetParentObject(current))
                yield return current;
        }
        /// <summary>
        /// Same first step as TryFindParent but not an extension method; every later step is
        /// delegated to TryFindParent.
        /// </summary>
        public static T TryFindParentMy<T>(DependencyObject child) where T : DependencyObject {
            DependencyObject parentObject = GetParentObject(child);

            if(parentObject == null)
                return default(T);
            var parent = parentObject as T;
            if(parent != null)
                return parent;
            return TryFindParent<T>(parentObject);
        }
    }
}
