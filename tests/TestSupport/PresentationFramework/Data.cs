// Test-only stand-in for the WPF assembly PresentationFramework, which Mono lacks
// (System.Windows.Data): the default collection view that the view-models refresh after changing
// items in place. It only enumerates its source; nothing is bound to it.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        public static ICollectionView GetDefaultView(object source)
        {
            // Each call makes a new view, so a handler on one view's CollectionChanged is not told
            // when another view of the same source is refreshed. A source that is not IEnumerable
            // throws InvalidCastException here.
            return source == null ? null : new SourceView((IEnumerable)source);
        }

        private sealed class SourceView : ICollectionView
        {
            private readonly IEnumerable source;

            public SourceView(IEnumerable source)
            {
                this.source = source;
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;
            public event EventHandler CurrentChanged;
            public event CurrentChangingEventHandler CurrentChanging;

            public void Refresh()
            {
                // Reset is the only change ever reported, and only to handlers on this view.
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            /// <summary>
            /// Enumerates the source itself, not a copy: items changed in place show on the next
            /// pass.
            /// </summary>
            public IEnumerator GetEnumerator() => source.GetEnumerator();
            public IEnumerable SourceCollection => source;
            /// <summary>
            /// Filter is kept when set but never applied; there is no sorting or grouping either.
            /// </summary>
            public bool CanFilter => false;
            public bool CanGroup => false;
            public bool CanSort => false;
            public CultureInfo Culture { get; set; }
            public Predicate<object> Filter { get; set; }
            public ObservableCollection<GroupDescription> GroupDescriptions => null;
            public ReadOnlyObservableCollection<object> Groups => null;
            public SortDescriptionCollection SortDescriptions => null;
            /// <summary>
            /// Starts a fresh enumerator on every call and reads at most one item.
            /// </summary>
            public bool IsEmpty => !source.GetEnumerator().MoveNext();
            /// <summary>
            /// There is never a current item: position -1, before the first, and every
            /// MoveCurrentTo method returns false.
            /// </summary>
            public object CurrentItem => null;
            public int CurrentPosition => -1;
            public bool IsCurrentAfterLast => false;
            public bool IsCurrentBeforeFirst => true;
            public bool Contains(object item) => false;
            public IDisposable DeferRefresh() => null;
            public bool MoveCurrentTo(object item) => false;
            public bool MoveCurrentToFirst() => false;
            public bool MoveCurrentToLast() => false;
            public bool MoveCurrentToNext() => false;
            public bool MoveCurrentToPosition(int position) => false;
            public bool MoveCurrentToPrevious() => false;
        }
    }
}
