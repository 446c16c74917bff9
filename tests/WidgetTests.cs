/*
 * Assembles sample UI widgets by hand and checks how they behave on their own, with no game
 * started. Session(false) still resets the engine, prefs and statics, and its Dispose fails the
 * test on any script error. Each test wires the widget's references directly, often to bare Text
 * or InputField components, then drives the widget through its public methods or properties and
 * reads back the wired components.
 */
using System.Linq;
using System.Reflection;
using UIWidgets;
using UIWidgetsSamples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Creates a named GameObject, optionally under a parent with its local transform kept
    /// (worldPositionStays false), and returns the added component. Every widget in these tests is
    /// built this way.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The template line holds three Text children and is switched off before it becomes the view's
    /// DefaultItem. The ScrollRect sits on the chat's own object, and two input fields supply the
    /// name and message.
    /// </summary>
    static ChatViewTest Chat()
    {
        ChatLineComponent line = Make<ChatLineComponent>("Line");
        line.UserName = Make<Text>("UserName", line.transform);
        line.Message = Make<Text>("Message", line.transform);
        line.Time = Make<Text>("Time", line.transform);
        line.gameObject.SetActive(false);
        ChatViewTest test = Make<ChatViewTest>("ChatTest");
        test.Chat = Make<ChatView>("Chat");
        test.Chat.DefaultItem = line;
        test.Chat.Container = Make<RectTransform>("Lines");
        test.Chat.ScrollRect = test.Chat.gameObject.AddComponent<ScrollRect>();
        test.Message = Make<InputField>("Message");
        test.UserName = Make<InputField>("UserName");
        return test;
    }

    [Fact]
    public void J21_ChatAddsALineScrollsToItAndColoursSystemRed()
    {
        using (new Session(false))
        {
            ChatViewTest test = Chat();
            test.UserName.text = "ann";
            test.Message.text = "hi there";
            test.SendMessage();
            ChatLineComponent line = test.Chat.Components.Single();
            Assert.Equal("ann", line.UserName.text);
            Assert.Equal("hi there", line.Message.text);
            // The time depends on the clock, so only its bracketed hh:mm:ss shape is checked.
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\]$", line.Time.text);
            Assert.Equal(Color.white, line.Message.color);
            // Sending clears the message field. A vertical position of 0 means the scroll view
            // sits at the bottom, on the new line.
            Assert.Equal("", test.Message.text);
            Assert.Equal(0, test.Chat.ScrollRect.verticalNormalizedPosition);

            // A whitespace-only message is dropped, and so is a whitespace-only user name even
            // when the message has text. Either way the data source keeps its single entry.
            test.Message.text = "   ";
            test.SendMessage();
            test.UserName.text = " ";
            test.Message.text = "lost";
            test.SendMessage();
            Assert.Single(test.Chat.DataSource);

            // Sending under the name "System" makes the second entry a System line, drawn red in
            // both its name and its message.
            test.UserName.text = "System";
            test.SendMessage();
            Assert.Equal(ChatLineType.System, test.Chat.DataSource[1].Type);
            Assert.Equal(Color.red, test.Chat.Components[1].UserName.color);
            Assert.Equal(Color.red, test.Chat.Components[1].Message.color);
        }
    }

    [Fact]
    public void J21_LoginDialogValidatesFocusesTheFirstEmptyFieldAndRefreshes()
    {
        using (new Session(false))
        {
            // An EventSystem must exist so the test can read which field validation selected.
            EventSystem events = Make<EventSystem>("EventSystem");
            DialogInputHelper dialog = Make<DialogInputHelper>("Login");
            dialog.Username = Make<InputField>("Username");
            dialog.Password = Make<InputField>("Password");

            // A whitespace-only username counts as empty and gets focus. Once it is filled, the
            // empty password gets focus instead. A password of one space then passes, so only the
            // username is trimmed.
            dialog.Username.text = "  ";
            Assert.False(dialog.Validate());
            Assert.Equal(dialog.Username.gameObject, events.currentSelectedGameObject);
            dialog.Username.text = "ann";
            Assert.False(dialog.Validate());
            Assert.Equal(dialog.Password.gameObject, events.currentSelectedGameObject);
            dialog.Password.text = " ";
            Assert.True(dialog.Validate());

            dialog.Refresh();
            Assert.Equal("", dialog.Username.text);
            Assert.Equal("", dialog.Password.text);
        }
    }

    [Fact]
    public void J21_LoadSaveDialogBuildsItsTreeOnce()
    {
        using (new Session(false))
        {
            // Refresh builds 5 roots with 5 children each and 2 grandchildren under each child: 5
            // + 25 + 50 = 80 nodes in the flat list. Names run 1-based along the path, so index
            // [1][2][0] reads "Node 2 - 3 - 1".
            DialogTreeViewInputHelper dialog = Make<DialogTreeViewInputHelper>("Dialog");
            dialog.Folders = Make<TreeView>("Folders");
            dialog.Refresh();
            ObservableList<TreeNode<TreeViewItem>> nodes = dialog.Folders.Nodes;
            Assert.Equal(5, nodes.Count);
            Assert.All(nodes, n => Assert.Equal(5, n.Nodes.Count));
            Assert.All(nodes.SelectMany(n => n.Nodes), n => Assert.Equal(2, n.Nodes.Count));
            Assert.Equal("Node 2 - 3 - 1", nodes[1].Nodes[2].Nodes[0].Item.Name);
            Assert.Equal(80, dialog.Folders.NodesList.Count);
            // A second Refresh leaves the same node list in place rather than building another.
            dialog.Refresh();
            Assert.Same(nodes, dialog.Folders.Nodes);
        }
    }

    [Fact]
    public void J21_SliderLabelFollowsTheValueUntilDestroyed()
    {
        using (Session s = new Session(false))
        {
            // The value is set before the label is attached. The label shows it only after a frame
            // has passed (the 0.02 s wait), then follows each change at once until it is
            // destroyed.
            CenteredSlider slider = Make<CenteredSlider>("Slider");
            slider.Value = 3;
            CenteredSliderLabel label = slider.gameObject.AddComponent<CenteredSliderLabel>();
            Text text = Make<Text>("Label");
            // The label's target Text sits in a non-public field, so it is assigned through
            // reflection.
            typeof(CenteredSliderLabel).GetField("label", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(label, text);
            s.Play("wait 0.02");
            Assert.Equal("3", text.text);
            slider.Value = -4;
            Assert.Equal("-4", text.text);
            Object.DestroyImmediate(label);
            slider.Value = 8;
            Assert.Equal("-4", text.text);
        }
    }

    [Fact]
    public void J21_CustomItemShowsIconNameAndProgressAndBlanksForNull()
    {
        using (new Session(false))
        {
            ListViewCustomSampleComponent item = Make<ListViewCustomSampleComponent>("Item");
            item.Icon = Make<Image>("Icon", item.transform);
            item.Text = Make<Text>("Text", item.transform);
            item.Progressbar = Make<Progressbar>("Progress", item.transform);
            // A 32×24 sprite gives the icon the same size delta and a white tint. SetData(null)
            // then clears the sprite, makes the icon clear, empties the name and sets the progress
            // to 0.
            item.SetData(new ListViewCustomSampleItemDescription { Icon = new Sprite("star", 32, 24), Name = "Star", Progress = 70 });
            Assert.Equal("star", item.Icon.sprite.name);
            Assert.Equal(new Vector2(32, 24), item.Icon.GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(Color.white, item.Icon.color);
            Assert.Equal("Star", item.Text.text);
            Assert.Equal(70, item.Progressbar.Value);

            item.SetData(null);
            Assert.Null(item.Icon.sprite);
            Assert.Equal(Color.clear, item.Icon.color);
            Assert.Equal("", item.Text.text);
            Assert.Equal(0, item.Progressbar.Value);
        }
    }

    [Fact]
    public void J21_ImageListGivesEachRowItsItemsHeight()
    {
        using (new Session(false))
        {
            ListViewImages list = Make<ListViewImages>("Images");
            list.DefaultItem = Make<ListViewImagesComponent>("Row");
            // Assigning DataSource makes one row per item. Each row's RectTransform height is
            // taken from its item's Height, so the rows are 40 and 120.
            list.DataSource = new ObservableList<ListViewImagesItem>(new[] { new ListViewImagesItem { Height = 40 }, new ListViewImagesItem { Height = 120 } });
            Assert.Equal(new[] { 40f, 120f }, list.Components.Select(c => c.GetComponent<RectTransform>().sizeDelta.y));
        }
    }
}
