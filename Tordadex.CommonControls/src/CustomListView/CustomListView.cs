/*
 * Shows a scrollable, single-selection list in which each item in Items is drawn by its own
 * element control. Events from Items drive it: each add or remove inserts or removes the element
 * at the same index, so elements and Items keep matching indexes. Each item's TextChanged event
 * refreshes its element. Rows are stacked top to bottom inside an auto-scrolling panel and
 * stretched to its width less the side margin. Clicking a row sets SelectedIndex, which repaints
 * the old and new rows, then raises this control's Click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Tordadex.Collections;

namespace Tordadex.CommonControls.CustomListView {
    public class CustomListView : UserControl {
        /// <summary>
        /// Base element type; the check in ItemControlType measures candidate types against it.
        /// </summary>
        private Type itemControlDefaultType;
        /// <summary>
        /// Type instantiated for each new row; changing it affects only rows inserted afterwards,
        /// and existing elements keep their type.
        /// </summary>
        private Type itemControlType;
        private CustomListViewItemCollection items;

        /// <summary>
        /// Row controls in the same order as items; SelectedIndex and the click handler index into
        /// this list.
        /// </summary>
        private List<CustomListViewElement> elements;

        private Panel mainPanel;

        /// <summary>
        /// Vertical gap in pixels between neighbouring rows, applied only when rows are
        /// repositioned, so setting it does not move rows already placed.
        /// </summary>
        private int elementSpan;

        /// <summary>
        /// Left and right inset, applied to every row by adjustElementsWidth on the next insert.
        /// </summary>
        private int elementSideMargin;

        /// <summary>
        /// -1 means no selection.
        /// </summary>
        private int __selectedIndex;
        /// <summary>
        /// Set whenever an element is inserted or removed; the next selection change then
        /// deselects every element.
        /// </summary>
        private bool __changedElements;

        private System.ComponentModel.IContainer components;
        private Panel coverPanel;

        public Type ItemControlType {
            get {
                return itemControlType;
            }
            set {
                // Accepts the base element type itself or any subclass of it; any other type
                // throws and leaves the current type unchanged.
                if (!value.Equals(typeof(CustomListViewElement)) && !value.IsSubclassOf(itemControlDefaultType)) {
                    throw new TordadexCustomControlInvalidOperationException("無効な型がItemTypeへ指定されました。ItemTypeに指定される型はCustomListViewElementクラスを継承している必要があります。");
                }
                itemControlType = value;
                // The event is never null here because the constructor subscribes an empty
                // handler.
                ItemControlTypeChanged(this, EventArgs.Empty);
            }
        }

        public CustomListViewItemCollection Items {
            get {
                return items;
            }
        }

        public int ElementSpan {
            get {
                return elementSpan;
            }
            set {
                elementSpan = value;
            }
        }

        public int ElementSideMargin {
            get {
                return elementSideMargin;
            }
            set {
                elementSideMargin = value;
            }
        }

        public int SelectedIndex {
            get {
                return __selectedIndex;
            }
            set {
                // After an insert or remove, every element is deselected instead of only the one
                // at the stored index.
                if (__selectedIndex >= 0) {
                    if (__changedElements) {
                        foreach (CustomListViewElement e in elements) {
                            e.DeselectElement();
                        }
                        __changedElements = false;
                    } else {
                        elements[__selectedIndex].DeselectElement();
                    }
                }
                // The value is stored without a range check, then the element at the new index is
                // selected; -1 leaves every row deselected.
                __selectedIndex = value;
                if (__selectedIndex >= 0) {
                    elements[__selectedIndex].SelectElement();
                }
            }
        }

        public CustomListViewItem SelectedItem {
            get {
                // Any negative index maps to no item.
                if (SelectedIndex <= -1) {
                    return null;
                }
                return items[SelectedIndex];
            }
            set {
                if (!items.Contains(value)) {
                    throw new TordadexArgumentException("存在しないアイテムが設定されました。");
                }
                // Selection goes through SelectedIndex so the previously selected row is repainted
                // as deselected.
                SelectedIndex = items.IndexOf(value);
            }
        }

        public event EventHandler ItemControlTypeChanged;

        public CustomListView() {
            InitializeComponent();
            itemControlDefaultType = typeof(CustomListViewElement);
            itemControlType = itemControlDefaultType;
            items = new CustomListViewItemCollection();
            elements = new List<CustomListViewElement>();
            elementSpan = 0;
            elementSideMargin = 0;
            __selectedIndex = -1;
            BackColor = Color.White;
            // The cover panel added by InitializeComponent is hidden; mainPanel, added after it,
            // fills the control and holds the rows.
            coverPanel.Visible = false;
            mainPanel = new Panel();
            mainPanel.Location = new Point(0, 0);
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.BorderStyle = BorderStyle.FixedSingle;
            mainPanel.AutoScroll = true;
            this.Controls.Add(mainPanel);
            // Empty subscriber so ItemControlTypeChanged can be raised without a null check.
            ItemControlTypeChanged += (sender, e) => { };
            items.ItemAdded += (sender, e) => {
                // The collection's index is used directly, so the new element lands at the
                // matching position in elements.
                insertElement(e.Index, e.Item);
            };
            items.ItemRemoved += (sender, e) => {
                // Clear reports the original indexes after Items is empty; each such row is then
                // the first one left.
                removeElement(items.Count == 0 ? 0 : e.Index, e.Item);
            };
        }

        /// <summary>
        /// Returns the y position of a row, given one height for all rows and the scroll offset,
        /// which is zero or negative when scrolled down. Example: height 30, span 5, scroll -20,
        /// index 3 gives 90 - 20 + 15 = 85; index 0 gives just the scroll offset.
        /// </summary>
        private int calculateElementTop(int height, int scrollTop, int index) {
            int top = height * index + scrollTop;
            if (index >= 1) {
                top += elementSpan * index;
            }
            return top;
        }

        private void insertElement(int index, CustomListViewItem itemInfo) {
            // Activator.CreateInstance needs a public parameterless constructor on the chosen
            // element type.
            CustomListViewElement element = (CustomListViewElement)Activator.CreateInstance(itemControlType);
            element.ApplyItemInfo(itemInfo);
            // Rows start deselected; the highlight is set only through SelectedIndex.
            element.DeselectElement();
            elements.Insert(index, element);
            // The selected row moves down when a row is inserted at or above it.
            if (__selectedIndex >= index) {
                __selectedIndex++;
            }
            itemInfo.TextChanged += itemTextChangedProc;
            element.Click += elementClickProc;
            mainPanel.Controls.Add(element);
            // Only the new row and those below it move; rows above keep their positions. The new
            // element's height is used for every row, so all rows are assumed to be the same
            // height.
            for (int i = index; i < elements.Count; i++) {
                elements[i].Top = calculateElementTop(element.Height, mainPanel.AutoScrollPosition.Y, i);
            }
            // Widths are recalculated for all rows, which also applies any ElementSideMargin
            // change made since the last insert.
            adjustElementsWidth();
            __changedElements = true;
        }

        private void updateElement(int index, CustomListViewItem itemInfo) {
            // Called when an item's text changes; the existing element re-reads the item instead
            // of being recreated.
            elements[index].ApplyItemInfo(itemInfo);
        }

        private void removeElement(int index, CustomListViewItem itemInfo) {
            CustomListViewElement element = elements[index];
            elements.Remove(element);
            // Removing the selected row clears the selection; removing a row above it moves it up.
            if (__selectedIndex == index) {
                __selectedIndex = -1;
            } else if (__selectedIndex > index) {
                __selectedIndex--;
            }
            // With a null item the element is still removed; only the text unsubscription is
            // skipped.
            if (itemInfo != null) {
                itemInfo.TextChanged -= itemTextChangedProc;
            }
            element.Click -= elementClickProc;
            mainPanel.Controls.Remove(element);
            // Rows from the removed position down shift up one slot, laid out with the removed
            // element's height.
            if (elements.Count >= 1) {
                for (int i = index; i < elements.Count; i++) {
                    elements[i].Top = calculateElementTop(element.Height, mainPanel.AutoScrollPosition.Y, i);
                }
            }
            // Disposed only after it has been detached from mainPanel and from its click handler.
            element.Dispose();
            __changedElements = true;
        }

        private void adjustElementsWidth() {
            foreach (CustomListViewElement e in elements) {
                // Example: a client width of 300 with a margin of 10 gives rows 280 wide, starting
                // at x 10.
                e.Width = mainPanel.ClientSize.Width - elementSideMargin * 2;
                e.Left = elementSideMargin;
            }
        }

        private void itemTextChangedProc(Object sender, EventArgs e) {
            CustomListViewItem changed = (CustomListViewItem)sender;
            // Item and element indexes match, so the item's position in Items is the row to
            // refresh.
            int index = items.IndexOf(changed);
            if (index == -1) {
                throw new TordadexCustomControlException("存在しないアイテムのアップデートが実行されました。");
            }
            updateElement(index, changed);
        }

        private void elementClickProc(Object sender, EventArgs e) {
            CustomListViewElement clicked = (CustomListViewElement)sender;
            int index = elements.IndexOf(clicked);
            if (index == -1) {
                throw new TordadexCustomControlException("存在しない項目からのクリックイベントが発生しました。");
            }
            // The selection is set before Click is raised, so Click handlers read the new
            // SelectedIndex and SelectedItem.
            SelectedIndex = index;
            OnClick(e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            coverPanel = new Panel();
            this.SuspendLayout();
            coverPanel.BackgroundImage = Properties.Resources.InitBack;
            coverPanel.Dock = DockStyle.Fill;
            coverPanel.Location = new Point(0, 0);
            coverPanel.Name = "coverPanel";
            coverPanel.Size = new Size(150, 150);
            coverPanel.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(coverPanel);
            this.Name = "CustomListView";
            this.ResumeLayout(false);
        }
    }
}
