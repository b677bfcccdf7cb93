using System;
using System.Collections.Generic;

namespace Tordadex.Collections
{
    /// <summary>
    /// ネイティブの配列を用いた可変長配列のリストです
    /// </summary>
    /// <typeparam name="T">要素の型</typeparam>
    /// <remarks>内部的に配列を使用し，要素数が容量を上回ったら配列を倍に拡張します．
    ///またこのクラスはIList&lt;T&gt;に対応しています．
    ///並び替えを行いたいときは直接配列を触った方がよいでしょう．</remarks>
    [Serializable()]
    [System.Runtime.InteropServices.Guid("9172A4E4-D83B-46AE-99FE-8CB96F0FDAB9")]
    public class NativeExtendableList<T> : IEnumerable<T>, System.Collections.IEnumerable, ICollection<T>, IList<T>
    {
        protected T[] array;
        protected int count;

        /// <summary>
        /// 要素数を取得します
        /// </summary>
        public virtual int Count
        {
            get
            {
                return this.count;
            }
        }

        /// <summary>
        /// インデックスで要素にアクセスをします
        /// </summary>
        /// <param name="i">要素のインデックス</param>
        /// <returns>要素</returns>
        public virtual T this[int i]
        {
            get
            {
                // Indexes up to array.Length - 1 are accepted, not just those below count, so
                // reading past count returns stale or default slots.
                return this.array[i];
            }
            set
            {
                this.array[i] = value;
            }
        }

        /// <summary>
        /// コレクションが読み取り専用であるかどうかを示す値を取得します。
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// NativeExtendableList型の新しいインスタンスを初期化します
        /// </summary>
        public NativeExtendableList()
            : this(256)
        {
        }

        /// <summary>
        /// 指定された数量の容量をもつ，NativeExtendableList型の新しいインスタンスを初期化します
        /// </summary>
        /// <param name="capacity">容量</param>
        public NativeExtendableList(int capacity)
        {
            // A capacity of 0 is allowed; Extend then grows the array to 1.
            this.array = new T[capacity];
            this.count = 0;
        }

        /// <summary>
        /// 指定されたコレクションの要素をもつ，NativeExtendableList型の新しいインスタンスを初期化します
        /// </summary>
        /// <param name="collection">コレクション</param>
        public NativeExtendableList(IEnumerable<T> collection)
            : this()
        {
            foreach (T item in collection)
            {
                this.Add(item);
            }
        }
  
        /// <summary>
        /// 配列の容量の拡張を行います
        /// </summary>
        protected virtual void Extend()
        {
            // Doubles the capacity, for example 256 to 512, and grows 0 to 1; all old slots are
            // copied, including any beyond count.
            T[] extended = new T[Math.Max(this.array.Length * 2, 1)];
            for (int i = 0; i < this.array.Length; i++)
            {
                extended[i] = this.array[i];
            }
            this.array = extended;
        }

        /// <summary>
        /// 指定位置の前に要素を挿入します
        /// </summary>
        /// <param name="i">挿入する位置</param>
        /// <param name="elem">挿入する要素</param>
        public virtual void Insert(int i, T elem)
        {
            // Grows before shifting, since the shift writes to slot count, which must exist.
            if (this.count >= this.array.Length)
            {
                this.Extend();
            }

            // Shifts from the end backward so no element is overwritten before it is moved.
            for (int j = this.count; j > i; j--)
            {
                this.array[j] = this.array[j - 1];
            }
            this.array[i] = elem;
            this.count++;
        }

        /// <summary>
        /// 要素を追加します
        /// </summary>
        /// <param name="elem">追加する要素</param>
        public virtual void Add(T elem)
        {
            if (this.count >= this.array.Length)
            {
                this.Extend();
            }

            this.array[this.count] = elem;
            this.count++;
        }

        /// <summary>
        /// 指定された値を削除するとき用います
        /// </summary>
        /// <param name="item">削除する値</param>
        /// <returns>削除に成功したかどうか</returns>
        public virtual bool Remove(T item)
        {
            int index = this.IndexOf(item);
            if (index == -1)
            {
                return false;
            }

            this.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// 指定されたインデックスの要素を削除します
        /// </summary>
        /// <param name="i">削除する要素のインデックス</param>
        public virtual void RemoveAt(int i)
        {
            for (int j = i; j < this.count - 1; j++)
            {
                // The vacated last slot still holds its old value; it is not cleared, so the
                // reference stays alive until it is overwritten.
                this.array[j] = this.array[j + 1];
            }
            this.count--;
        }

        /// <summary>
        /// 最後に挿入されている要素を削除します
        /// </summary>
        public virtual void RemoveLast()
        {
            // No bounds check is made; on an empty list count becomes -1.
            this.count--;
        }

        /// <summary>
        /// 要素をクリアします
        /// </summary>
        public virtual void Clear()
        {
            // Clear resets capacity to 256 regardless of the capacity given to the constructor.
            this.array = new T[256];
            this.count = 0;
        }

        /// <summary>
        /// 指定された値の先頭のインデックスを返します
        /// </summary>
        /// <param name="item">調べる値</param>
        /// <returns>指定された値のインデックス</returns>
        public virtual int IndexOf(T item)
        {
            for (int i = 0; i < this.count; i++)
            {
                // object.Equals also matches a null element instead of calling Equals on it.
                if (object.Equals(this.array[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定された値を含んでいるかどうかを示す値を返します
        /// </summary>
        /// <param name="item">調べる値</param>
        /// <returns>指定された値を含んでいるかどうか</returns>
        public virtual bool Contains(T item)
        {
            return !(this.IndexOf(item) == -1);
        }

        /// <summary>
        /// 要素を配列にコピーします
        /// </summary>
        /// <param name="array">コピー先の配列</param>
        /// <param name="arrayIndex">コピー先の配列のインデックス</param>
        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            // Stops at whichever is shorter, the target array or the list, so a short target is
            // filled silently without throwing.
            for (int i = arrayIndex, j = 0; i < array.Length && j < this.count; i++, j++)
            {
                array[i] = this[j];
            }
        }

        /// <summary>
        /// 配列に変換します
        /// </summary>
        /// <returns>変換された配列</returns>
        public virtual T[] ToArray()
        {
            T[] arr = new T[this.count];
            this.CopyTo(arr, 0);
            return arr;
        }

        /// <summary>
        /// 配列の各要素を return ステートメントを使用して反復処理するために使用できる列挙子を返します
        /// </summary>
        /// <returns>列挙子</returns>
        public virtual IEnumerator<T> GetEnumerator()
        {
            // Reads Count on each pass, so changes made during enumeration are not detected.
            for (int i = 0; i < this.Count; i++)
            {
                yield return this.array[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
