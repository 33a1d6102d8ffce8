// Stand-in for the MahApps.Metro library (not available here), holding only the members
// PoolTournament2 calls: TreeHelper.FindChildren<T>.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// Returns every descendant of <paramref name="source"/> of type T, depth first.
        /// Visual children are walked; where an element has no visual children (e.g. content
        /// not rendered yet), its logical children are walked instead, unless
        /// <paramref name="forceUsingTheVisualTreeHelper"/> is true.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source, bool forceUsingTheVisualTreeHelper = false)
            where T : DependencyObject
        {
            if (source == null)
                yield break;

            var pending = new Stack<DependencyObject>();
            PushChildren(pending, source, forceUsingTheVisualTreeHelper);
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Pop();
                if (current is T match)
                    yield return match;
                PushChildren(pending, current, forceUsingTheVisualTreeHelper);
            }
        }

        // Pushes the children in reverse so they are popped in document order.
        private static void PushChildren(Stack<DependencyObject> pending, DependencyObject parent, bool visualOnly)
        {
            var children = new List<DependencyObject>();

            if (parent is Visual)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    if (child != null)
                        children.Add(child);
                }
            }

            if (children.Count == 0 && !visualOnly)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    if (child is DependencyObject dependencyChild)
                        children.Add(dependencyChild);
                }
            }

            for (int i = children.Count - 1; i >= 0; i--)
                pending.Push(children[i]);
        }
    }
}
