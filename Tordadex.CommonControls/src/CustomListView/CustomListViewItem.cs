/*
 * Holds one entry's text and raises TextChanged on every assignment, even an unchanged value. The
 * constructor sets the field directly, so no event fires at creation. Its empty subscriber lets
 * OnTextChanged raise the event without a null check.
 */
using System;
using Tordadex.Collections;

namespace Tordadex.CommonControls.CustomListView {
    public class CustomListViewItem {
        private string text;

        public string Text {
            get {
                return text;
            }
            set {
                text = value;
                OnTextChanged(new EventArgs());
            }
        }

        public event EventHandler TextChanged;

        public CustomListViewItem(string text) {
            this.text = text;
            TextChanged += (sender, e) => { };
        }
        public CustomListViewItem() : this("") { }

        protected void OnTextChanged(EventArgs e) {
            TextChanged(this, e);
        }
    }

    public class CustomListViewItemCollection : NativeEventDefinedList<CustomListViewItem> {

    }
}
