/*
 * A list with add and remove events, built on NativeExtendableList. Each overridden change runs
 * the base operation first and then raises ItemAdded or ItemRemoved, so handlers see the list
 * already changed. The inherited Remove goes through the virtual RemoveAt and so raises
 * ItemRemoved too, while the index setter and RemoveLast change the list without an event. Both
 * events start with an empty handler, so they can be raised with no subscribers. Clear either
 * raises one removal event per saved element or, with RaiseRemovedEventWithClear off, none at all.
 */
using System;
using System.Collections.Generic;

namespace Tordadex.Collections
{
    /// <summary>
    /// 値を追加したときと値を削除したときに起きるイベントを定義した，追加削除のできるリストです
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    /// <remarks>EventDefinedList&lt;T&gt;型はClear()メソッドで要素を一つずつ削除しますが，このクラスではすべての要素をまとめて削除した後に
    /// 削除イベントを生起します．RaiseRemovedEventWithClearをfalseにすると，Clear()での削除イベントを省略できます．</remarks>
    [Serializable()]
    [System.Runtime.InteropServices.Guid("C5940472-9502-4924-A423-C0F62AF2DA2B")]
    public class NativeEventDefinedList<T> : NativeExtendableList<T>
    {
        /// <summary>
        /// 要素を挿入したときに発生するイベントです。
        /// </summary>
        public event ItemEventHandler ItemAdded;
        /// <summary>
        /// 要素を削除したときに発生するイベントです。
        /// </summary>
        public event ItemEventHandler ItemRemoved;

        /// <summary>
        /// Clear()で要素をすべて削除するときにイベントを発生させるかどうかを取得または設定します．
        /// </summary>
        protected bool raiseRemovedEventWithClear;

        /// <summary>
        /// Clear()で要素をすべて削除するときにイベントを発生させるかどうかを取得または設定します．
        /// </summary>
        public virtual bool RaiseRemovedEventWithClear
        {
            get
            {
                return this.raiseRemovedEventWithClear;
            }
            set
            {
                this.raiseRemovedEventWithClear = value;
            }
        }

        /// <summary>
        /// NativeEventDefinedList型の新しいインスタンスを初期化します．
        /// </summary>
        public NativeEventDefinedList()
            : base()
        {
            // Clear raises removal events by default; this is set before the delegates are
            // initialized.
            this.raiseRemovedEventWithClear = true;
            this.initializeEventDelegate();
        }

        /// <summary>
        /// 指定された容量をもつ，NativeEventDefinedList型の新しいインスタンスを初期化します．
        /// </summary>
        /// <param name="capacity">リストの容量</param>
        public NativeEventDefinedList(int capacity)
            : base(capacity)
        {
            this.raiseRemovedEventWithClear = true;
            this.initializeEventDelegate();
        }

        /// <summary>
        /// 指定された要素のコレクションをもつ，NativeEventDefinedList型の新しいインスタンスを初期化します．
        /// </summary>
        /// <param name="collection">コレクション</param>
        public NativeEventDefinedList(IEnumerable<T> collection)
            : this()
        {
            // This constructor chains through this(), so the flag and the empty handlers exist
            // before these Adds. Each Add raises ItemAdded, but no outside subscriber can be
            // attached this early.
            foreach (T item in collection)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// イベントに登録された型の引数と一致する空のイベントを登録します．
        /// </summary>
        protected void initializeEventDelegate()
        {
            // The empty handlers let Add, Insert, RemoveAt and Clear invoke the events without a
            // null check. Being anonymous, they cannot be taken off with -=.
            this.ItemAdded = delegate(NativeEventDefinedList<T> sender, ItemEventArgs e) { return; };
            this.ItemRemoved = delegate(NativeEventDefinedList<T> sender, ItemEventArgs e) { return; };
        }

        /// <summary>
        /// 要素を追加します
        /// </summary>
        /// <param name="item">追加する要素</param>
        public override void Add(T item)
        {
            base.Add(item);
            // After base.Add, Count - 1 is the new item's index: adding to a list of 3 items
            // reports index 3.
            this.ItemAdded(this, new ItemEventArgs(this.Count - 1, item));
        }
        
        /// <summary>
        /// 指定のインデックスの前に要素を挿入します
        /// </summary>
        /// <param name="i">挿入する位置</param>
        /// <param name="item">挿入する要素</param>
        public override void Insert(int i, T item)
        {
            base.Insert(i, item);
            // The reported index is where the item now sits; the items that were at i and later
            // have moved up by one.
            this.ItemAdded(this, new ItemEventArgs(i, item));
        }

        /// <summary>
        /// 指定されたインデックスの要素を削除します
        /// </summary>
        /// <param name="i">削除する要素のインデックス</param>
        public override void RemoveAt(int i)
        {
            // The item is read before base.RemoveAt, which shifts later elements down over slot i;
            // read afterwards, slot i would hold the next element.
            T removedItem = this[i];
            base.RemoveAt(i);
            this.ItemRemoved(this, new ItemEventArgs(i, removedItem));
        }

        /// <summary>
        /// 要素をクリアします
        /// </summary>
        public override void Clear()
        {
            // ItemRemovedイベントをスキップしていいならスキップする
            if (!this.raiseRemovedEventWithClear)
            {
                // base.Clear resets the count and replaces the array, and no ItemRemoved event is
                // raised.
                base.Clear();
                return;
            }

            // 削除される前にすべての要素を保存しておく
            T[] removedItems = new T[this.Count];
            // The snapshot is needed because base.Clear discards the old array.
            this.CopyTo(removedItems, 0);

            // 要素を削除する
            base.Clear();
            
            // すべての要素の保存地からItemRemovedイベントを生起する
            for (int i = 0; i < removedItems.Length; i++)
            {
                // The events run after the list is already empty, so handlers see Count 0. The
                // indices are the original positions: clearing [a, b, c] raises (0, a), (1, b),
                // (2, c). Removing one at a time would instead report index 0 each time.
                this.ItemRemoved(this, new ItemEventArgs(i, removedItems[i]));
            }
        }
        

        /// <summary>
        /// NativeEventDefinedListの要素を追加または削除したときのイベントを処理するメソッドを表します．
        /// </summary>
        public delegate void ItemEventHandler(NativeEventDefinedList<T> sender, ItemEventArgs e);

        /// <summary>
        /// NativeEventDefinedListの要素を追加または削除したときのイベント引数です．
        /// </summary>
        public class ItemEventArgs : EventArgs
        {
            /// <summary>
            /// 要素のインデックスを格納します．
            /// </summary>
            protected int index;
            /// <summary>
            /// 操作された要素を格納します．
            /// </summary>
            protected T item;

            /// <summary>
            /// 要素のインデックスを取得します．
            /// </summary>
            public virtual int Index
            {
                get
                {
                    return this.index;
                }
            }

            /// <summary>
            /// 要素を取得します．
            /// </summary>
            public virtual T Item
            {
                get
                {
                    return this.item;
                }
            }

            /// <summary>
            /// ItemEventArgs型の新しいインスタンスを初期化します．
            /// </summary>
            /// <param name="index">要素のインデックス</param>
            /// <param name="item">操作を行った要素</param>
            public ItemEventArgs(int index, T item)
            {
                // Index and Item have only public getters, so the values set here are what
                // handlers read.
                this.index = index;
                this.item = item;
            }
        }
    }

    /// <summary>
    /// NativeEventDefinedListに対して，AddRange()メソッドを追加したクラスです
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    public class NativeEventDefinedExtendList<T> : NativeEventDefinedList<T>
    {
        /// <summary>
        /// 指定された要素のコレクションを末尾に追加します
        /// </summary>
        /// <param name="collection">コレクション</param>
        public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                // Each item goes through the virtual Add, so there is one ItemAdded per item with
                // consecutive indices; an empty collection raises none.
                this.Add(item);
            }
        }
    }
}
