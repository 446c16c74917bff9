// Stand-in for the UIWidgets asset (namespace UIWidgets): only what the samples call. A list builds one
// item component per data item through SetData whenever its DataSource changes; a tree view lists its
// visible nodes; the slider tells its listeners of each new value. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public interface IItemHeight
    {
        float Height { get; set; }
    }

    public class ObservableList<T> : Collection<T>
    {
        public event Action OnChange;

        public ObservableList() { }
        public ObservableList(IEnumerable<T> items) { foreach (T item in items) Items.Add(item); }

        void Changed() { if (OnChange != null) OnChange(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    public static class Utilites
    {
        // There is no layout to rebuild without a renderer.
        public static void UpdateLayout(LayoutGroup layout) { }
    }

    public class ListViewItem : MonoBehaviour { }

    public class ListViewCustomHeight<TComponent, TItem> : MonoBehaviour where TComponent : ListViewItem where TItem : IItemHeight
    {
        public TComponent DefaultItem;
        public RectTransform Container;
        public ScrollRect ScrollRect;
        public List<TComponent> Components = new List<TComponent>();
        ObservableList<TItem> _dataSource;

        public ObservableList<TItem> DataSource
        {
            get
            {
                if (_dataSource == null) DataSource = new ObservableList<TItem>();
                return _dataSource;
            }
            set
            {
                if (_dataSource != null) _dataSource.OnChange -= UpdateView;
                _dataSource = value;
                _dataSource.OnChange += UpdateView;
                UpdateView();
            }
        }

        void UpdateView()
        {
            foreach (TComponent c in Components) Destroy(c.gameObject);
            Components.Clear();
            foreach (TItem item in _dataSource)
            {
                TComponent c = Instantiate(DefaultItem, Container);
                c.gameObject.SetActive(true);
                SetData(c, item);
                Components.Add(c);
            }
        }

        protected virtual void SetData(TComponent component, TItem item) { }
        protected virtual void HighlightColoring(TComponent component) { }
        protected virtual void SelectColoring(TComponent component) { }
        protected virtual void DefaultColoring(TComponent component) { }
    }

    public class TreeViewItem
    {
        public string Name;
        public Sprite Icon;

        public TreeViewItem(string name, Sprite icon = null) { Name = name; Icon = icon; }
    }

    public class TreeNode<TItem>
    {
        public TItem Item;
        public bool IsExpanded;
        public ObservableList<TreeNode<TItem>> Nodes;

        public TreeNode(TItem item, ObservableList<TreeNode<TItem>> nodes = null, bool isExpanded = false)
        {
            Item = item;
            Nodes = nodes;
            IsExpanded = isExpanded;
        }
    }

    public class TreeView : MonoBehaviour
    {
        ObservableList<TreeNode<TreeViewItem>> _nodes;
        public List<TreeNode<TreeViewItem>> NodesList = new List<TreeNode<TreeViewItem>>();

        public virtual void Start() { }

        public ObservableList<TreeNode<TreeViewItem>> Nodes
        {
            get { return _nodes; }
            set { _nodes = value; NodesList.Clear(); List(value); }
        }

        // The nodes shown: each node, then its children while it is expanded.
        void List(ObservableList<TreeNode<TreeViewItem>> nodes)
        {
            if (nodes == null) return;
            foreach (TreeNode<TreeViewItem> node in nodes)
            {
                NodesList.Add(node);
                if (node.IsExpanded) List(node.Nodes);
            }
        }
    }

    public class CenteredSlider : MonoBehaviour
    {
        public class OnChangeEventInt : UnityEvent<int> { }

        public OnChangeEventInt OnValuesChange = new OnChangeEventInt();
        int _value;

        public int Value
        {
            get { return _value; }
            set { if (_value == value) return; _value = value; OnValuesChange.Invoke(value); }
        }
    }

    public class Progressbar : MonoBehaviour
    {
        public int Value;
    }
}
