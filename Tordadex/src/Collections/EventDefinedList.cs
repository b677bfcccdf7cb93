using System;
using System.Collections.Generic;

namespace Tordadex.Collections
{
    /// <summary>
    /// 値を追加したときと値を削除したときに起きるイベントを定義した，追加削除ができるリストです
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    [Serializable()]
    [System.Runtime.InteropServices.Guid("B98DE637-4065-4D4F-AD5D-1EB1E0E5600B")]
    public class EventDefinedList<T> : List<T>
    {
        /// <summary>
        /// アイテムを追加したときに発生するイベントです。
        /// </summary>
        public event EventHandler<ListEventArgs> ItemAdded;
        /// <summary>
        /// アイテムを削除したときに発生するイベントです。
        /// </summary>
        public event EventHandler<ListEventArgs> ItemRemoved;

        /// <summary>
        /// EventDefinedList型の新しいインスタンスを初期化します。
        /// </summary>
        public EventDefinedList() {
            // Empty handlers mean the events are never null, so raising them needs no null check.
            ItemAdded = (c, e) => { };
            ItemRemoved = (c, e) => { };
        }

        /// <summary>
        /// アイテムを追加します
        /// </summary>
        /// <param name="item">追加するアイテム</param>
        public void _add(T item) {
            base.Add(item);
            // The reported index is Count - 1 because the item was just appended at the end.
            ItemAdded(this, new ListEventArgs(item, Count - 1));
        }

        /// <summary>
        /// アイテムを削除します
        /// </summary>
        /// <param name="item">削除するアイテム</param>
        public void _remove(T item) {
            int index = -1;
            for (int i = 0; i < Count; i++) {
                // object.Equals also matches null elements; an item that is not found leaves index
                // at -1.
                if (object.Equals(this[i], item)) {
                    index = i;
                    break;
                }
            }
            // An item that is not in the list removes nothing and raises no event, as List.Remove.
            if (index != -1) {
                _removeAt(index);
            }
        }

        /// <summary>
        /// 指定された位置の要素を削除します
        /// </summary>
        /// <param name="index">削除する要素の位置</param>
        public void _removeAt(int index) {
            // Captured before removal so the event can report the removed item along with its
            // former index.
            T removedItem = this[index];
            base.RemoveAt(index);
            ItemRemoved(this, new ListEventArgs(removedItem, index));
        }

        /// <summary>
        /// アイテムを追加します
        /// </summary>
        /// <param name="item">追加するアイテム</param>
        public new void Add(T item) {
            this._add(item);
        }

        /// <summary>
        /// アイテムを範囲分追加します
        /// </summary>
        /// <param name="items">追加する範囲</param>
        public new void AddRange(IEnumerable<T> items) {
            foreach (T item in items) {
                this._add(item);
            }
        }

        /// <summary>
        /// 要素を削除します
        /// </summary>
        /// <param name="item">削除する要素</param>
        public new void Remove(T item) {
            this._remove(item);
        }

        /// <summary>
        /// 指定された位置にある要素を削除します
        /// </summary>
        /// <param name="i">削除する要素の位置</param>
        public new void RemoveAt(int i) {
            this._removeAt(i);
        }

        /// <summary>
        /// 指定の位置から指定の数分の要素を削除します
        /// </summary>
        /// <param name="index">削除する要素を指定する位置</param>
        /// <param name="count">削除する数</param>
        public new void RemoveRange(int index, int count) {
            for (int i = 0; i < count; i++) {
                // The same index is removed each time because later elements shift down; for
                // example index 2, count 3 removes the items originally at 2, 3 and 4, raising
                // three events that all report index 2.
                this._removeAt(index);
            }
        }

        /// <summary>
        /// 要素をクリアします
        /// </summary>
        public new void Clear() {
            // Count is fixed before the loop because it shrinks on each removal; events fire one
            // at a time, each with index 0.
            for (int i = 0, c = this.Count; i < c; i++) {
                this._removeAt(0);
            }
        }

        /// <summary>
        /// ListEventArgsを定義したイベント引数です。
        /// </summary>
        public class ListEventArgs : EventArgs
        {
            /// <summary>
            /// アイテムを取得します。
            /// </summary>
            public T Item { get; set; }

            /// <summary>
            /// アイテムの位置を取得します。
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// ListEventArgs型の新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="item">アイテム</param>
            /// <param name="index">アイテムの位置</param>
            public ListEventArgs(T item, int index) {
                this.Item = item;
                this.Index = index;
            }
        }
    }
}
