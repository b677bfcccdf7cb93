/*
 * Tests CustomListView, which mirrors its Items as element controls inside a scrolling panel, and
 * the exception helpers. ExceptionInformation must survive conversion to bytes and back, and
 * ExceptionUtility.GetStacks must list the frames of a thrown exception, including one that comes
 * from an event-handler list. Elements and Click let the tests read the element controls in
 * display order and fire a control's Click as a user would.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tordadex.CommonControls;
using Tordadex.CommonControls.CustomListView;
using Tordadex.ExElements;
using Xunit;

namespace Tordadex.Tests
{
    public class ControlsAndElementsTests
    {
        public static CustomListViewElement[] Elements(CustomListView view)
        {
            // The view holds exactly one auto-scrolling panel; its element children are ordered by
            // Top to give display order.
            var panel = view.Controls.OfType<Panel>().Single(p => p.AutoScroll);
            return panel.Controls.OfType<CustomListViewElement>().OrderBy(e => e.Top).ToArray();
        }

        public static void Click(Control control)
        {
            // OnClick is protected, so it is called through reflection to raise Click without a
            // real mouse event.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void CustomListViewMirrorsItemsAsElementsAndSelectsOnClick()
        {
            var view = new CustomListView { ElementSpan = 5 };
            var clicks = 0;
            view.Click += (s, e) => clicks++;
            var a = new CustomListViewItem("a");
            view.Items.Add(a);
            view.Items.Add(new CustomListViewItem("c"));
            view.Items.Insert(1, new CustomListViewItem("b"));
            Assert.Equal(new[] { "a", "b", "c" }, Elements(view).Select(e => e.Text));
            // With ElementSpan 5, successive elements are placed 35 apart, starting from the top.
            Assert.Equal(new[] { 0, 35, 70 }, Elements(view).Select(e => e.Top));
            a.Text = "A";
            Assert.Equal("A", Elements(view)[0].Text);

            // Clicking an element selects its item and raises the view's own Click once.
            Click(Elements(view)[2]);
            Assert.Equal(2, view.SelectedIndex);
            Assert.Equal("c", view.SelectedItem.Text);
            Assert.Equal(1, clicks);

            view.Items.RemoveAt(0);
            // Removing an item above the selection moves the index down so it still points at c,
            // and the remaining elements are laid out again from the top.
            Assert.Equal(1, view.SelectedIndex);
            Assert.Equal(new[] { "b", "c" }, Elements(view).Select(e => e.Text));
            Assert.Equal(new[] { 0, 35 }, Elements(view).Select(e => e.Top));
            view.SelectedIndex = 0;
            Assert.Equal("b", view.SelectedItem.Text);
            // Only an item already in the list can be selected.
            Assert.Throws<TordadexArgumentException>(() => view.SelectedItem = new CustomListViewItem("x"));
            view.Items.Add(new CustomListViewItem("d"));
            view.Items.Clear();
            Assert.Empty(Elements(view));
            view.Items.Add(new CustomListViewItem("e"));
            Assert.Equal(new[] { "e" }, Elements(view).Select(e => e.Text));
            // A control type the view does not accept for its elements is rejected with an
            // exception.
            Assert.Throws<TordadexCustomControlInvalidOperationException>(() => view.ItemControlType = typeof(Label));
        }

        [Fact]
        public void ExceptionInformationRoundTripsThroughBytes()
        {
            Exception thrown;
            try { throw new InvalidOperationException("boom"); }
            catch (Exception ex) { thrown = ex; }
            var info = new ExceptionInformation(thrown, "Title", "/app/prog.exe", "note", true, "/debug");
            // The title, path, message, debug flag and restart parameter all survive the trip, as
            // do the exception's type and message.
            var back = ExceptionInformation.FromBytes(info.GetBytes());
            Assert.Equal(new object[] { "Title", "/app/prog.exe", "note", true, "/debug" }, new object[] { back.SoftwareTitle, back.AssemblyPath, back.Message, back.EnableDebugMode, back.RestartParameter });
            Assert.IsType<InvalidOperationException>(back.Exception);
            Assert.Equal("boom", back.Exception.Message);
            Assert.Equal("InvalidOperationException", ExceptionUtility.GetName(back.Exception));
            var stack = ExceptionUtility.GetStacks(thrown);
            // The exception is thrown and caught in one method, so its stack has a single line.
            Assert.Single(stack);
            Assert.StartsWith("場所 " + typeof(ControlsAndElementsTests).FullName + ".ExceptionInformationRoundTripsThroughBytes", stack[0]);
        }

        [Fact]
        public void StacksOfAnExceptionFromAnEventHandlerListEveryFrame()
        {
            EventHandler handlers = (s, e) => { };
            handlers += (s, e) => { throw new InvalidOperationException("from handler"); };
            Exception thrown = null;
            try { handlers(this, EventArgs.Empty); }
            catch (Exception ex) { thrown = ex; }
            var stack = ExceptionUtility.GetStacks(thrown);
            // The throw happens inside a lambda reached through the multicast delegate, yet the
            // listed stack still includes this test method's frame.
            Assert.Contains(stack, line => line.Contains(nameof(StacksOfAnExceptionFromAnEventHandlerListEveryFrame)));
        }
    }
}
