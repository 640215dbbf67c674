// Stand-in for Microsoft Internet Explorer WebControls 1.0 (Microsoft.Web.UI.WebControls.dll):
// Toolbar, ToolbarItem, ToolbarLabel, ToolbarButton, ToolbarSeparator, ToolbarDropDownList and
// ToolbarItemCollection. Own code written from the callers in src/: the toolbar renders its items as a
// row of cells; a click on a button posts back (__doPostBack(toolbar, item id)) and raises ButtonClick
// with the item as sender; a drop-down list posts back on change and raises SelectedIndexChanged. The
// items (text, image, enabled, list entries) are kept across postbacks in view state.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
	public abstract class ToolbarItem : BaseChildNode
	{
		private bool enabled = true;

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>The id given as ItemID="btnExit" in markup: the real toolbar's items were no page controls, so
		/// two toolbars of one page could name an item alike (Toolbar1 and Toolbar2 both "btnExit"); Mono's page
		/// parser allows one control per id, so the second toolbar's item takes its id through this.</summary>
		public string ItemID
		{
			get { return ID; }
			set { ID = value; }
		}

		/// <summary>"ToolbarButton - btnSave": the code compares sender.ToString() with this.</summary>
		public override string ToString()
		{
			return GetType().Name + " - " + ID;
		}
	}

	public class ToolbarLabel : ToolbarItem
	{
		private string text = "";
		private string imageUrl = "";

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string ImageUrl
		{
			get { return imageUrl; }
			set { imageUrl = value; }
		}
	}

	public class ToolbarButton : ToolbarLabel
	{
	}

	public class ToolbarSeparator : ToolbarItem
	{
	}

	[ControlBuilder(typeof(ChildNodeBuilder))]
	public class ToolbarDropDownList : ToolbarItem, IParserAccessor
	{
		private ListItemCollection items = new ListItemCollection();
		private int selectedIndex = -1;

		public event EventHandler SelectedIndexChanged;

		public ListItemCollection Items
		{
			get { return items; }
		}

		public int SelectedIndex
		{
			get
			{
				if (selectedIndex < 0)
				{
					// none chosen yet: the entry marked Selected in markup, else the first
					for (int k = 0; k < items.Count; k++)
						if (items[k].Selected)
							return k;
					return items.Count > 0 ? 0 : -1;
				}
				return selectedIndex < items.Count ? selectedIndex : items.Count - 1;
			}
			set
			{
				selectedIndex = value;
				// as a DropDownList does: the chosen item is the one marked Selected (callers read Items[i].Selected)
				for (int k = 0; k < items.Count; k++)
					items[k].Selected = k == value;
			}
		}

		public ListItem SelectedItem
		{
			get { int i = SelectedIndex; return i < 0 ? null : items[i]; }
		}

		internal bool HasHandler
		{
			get { return SelectedIndexChanged != null; }
		}

		internal void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		void IParserAccessor.AddParsedSubObject(object obj)
		{
			if (obj is ListItem)
				items.Add((ListItem)obj);
		}
	}

	public class ToolbarItemCollection : BaseChildNodeCollection
	{
		public ToolbarItem this[int index]
		{
			get { return (ToolbarItem)List[index]; }
		}

		public void Add(ToolbarItem item)
		{
			Insert(Count, item);
		}

		public void AddAt(int index, ToolbarItem item)
		{
			Insert(index, item);
		}
	}

	[ParseChildren(false), PersistChildren(true), ControlBuilder(typeof(ChildNodeBuilder))]
	public class Toolbar : BasePostBackControl, IPostBackEventHandler, IPostBackDataHandler
	{
		private ToolbarItemCollection items = new ToolbarItemCollection();
		private ArrayList changedLists = new ArrayList();

		public event EventHandler ButtonClick;
		public event EventHandler CheckChange;

		public ToolbarItemCollection Items
		{
			get { return items; }
		}

		protected override void AddParsedSubObject(object obj)
		{
			if (obj is ToolbarItem)
				items.Add((ToolbarItem)obj);
		}

		/// <summary>The postback argument naming item i: its id, or "#i" when it has none.</summary>
		private string ItemArg(int i)
		{
			string id = items[i].ID;
			return id != null && id != "" ? id : "#" + i;
		}

		/// <summary>The buttons that were enabled on the page the user clicked (from view state): as in the
		/// browser, a click counts when the button could be clicked there, even if Page_Load disables it
		/// again before the click is raised.</summary>
		private ArrayList shown;

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			for (int i = 0; i < items.Count; i++)
				if (ItemArg(i) == eventArgument)
				{
					if (items[i] is ToolbarButton && (shown != null ? shown.Contains(items[i]) : items[i].Enabled) && ButtonClick != null)
						ButtonClick(items[i], EventArgs.Empty);
					return;
				}
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			changedLists.Clear();
			for (int i = 0; i < items.Count; i++)
			{
				ToolbarDropDownList dd = items[i] as ToolbarDropDownList;
				string v = dd == null ? null : postCollection[UniqueID + "$" + i];
				if (v == null)
					continue;
				for (int k = 0; k < dd.Items.Count; k++)
					if (dd.Items[k].Value == v)
					{
						if (k != dd.SelectedIndex)
						{
							dd.SelectedIndex = k;
							changedLists.Add(dd);
						}
						break;
					}
			}
			return changedLists.Count > 0;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			foreach (ToolbarDropDownList dd in changedLists)
				dd.OnSelectedIndexChanged(EventArgs.Empty);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			RegisterScript(true);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute("uid", UniqueID);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.Write("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"font-size:9pt\"><tr>");
			for (int i = 0; i < items.Count; i++)
			{
				ToolbarItem item = items[i];
				if (item is ToolbarSeparator)
				{
					writer.Write("<td style=\"padding:0 3px\"><div style=\"width:0;height:18px;border-left:1px solid #999;border-right:1px solid #fff\"></div></td>");
				}
				else if (item is ToolbarDropDownList)
				{
					ToolbarDropDownList dd = (ToolbarDropDownList)item;
					writer.Write("<td style=\"padding:1px 3px\"><select name=\"" + Attr(UniqueID + "$" + i) + "\" style=\"font-size:9pt\"");
					if (!dd.Enabled)
						writer.Write(" disabled=\"disabled\"");
					else if (dd.HasHandler || AutoPostBack)
						writer.Write(" onchange=\"_iewc.post(_iewc.el('" + Js(ClientID) + "'),'')\"");
					writer.Write(">");
					for (int k = 0; k < dd.Items.Count; k++)
						writer.Write("<option value=\"" + Attr(dd.Items[k].Value) + "\"" + (k == dd.SelectedIndex ? " selected=\"selected\"" : "")
							+ ">" + System.Web.HttpUtility.HtmlEncode(dd.Items[k].Text) + "</option>");
					writer.Write("</select></td>");
				}
				else
				{
					ToolbarLabel label = (ToolbarLabel)item;
					bool button = item is ToolbarButton && item.Enabled;
					writer.Write("<td nowrap=\"nowrap\" style=\"padding:2px 4px;border:1px solid transparent;white-space:nowrap;"
						+ (button ? "cursor:pointer" : item.Enabled ? "" : "color:gray") + "\"");
					if (item.ID != null)
						writer.Write(" itemid=\"" + Attr(item.ID) + "\"");
					if (button)
						writer.Write(" onmouseover=\"this.style.borderColor='#fff #808080 #808080 #fff'\" onmouseout=\"this.style.borderColor='transparent'\""
							+ " onclick=\"_iewc.tb('" + Js(ClientID) + "','" + Js(item.ID) + "'," + i + ",'" + Js(ItemArg(i)) + "')\"");
					writer.Write(">");
					if (label.ImageUrl != null && label.ImageUrl != "")
						writer.Write("<img src=\"" + Attr(Url(label.ImageUrl)) + "\" align=\"absmiddle\" border=\"0\"" + (item.Enabled ? "" : " style=\"opacity:.4;filter:alpha(opacity=40)\"") + ">");
					if (label.Text != null && label.Text != "")
						writer.Write("&nbsp;" + label.Text);
					writer.Write("</td>");
				}
			}
			writer.Write("</tr></table>");
		}

		protected override object SaveViewState()
		{
			ArrayList list = new ArrayList();
			foreach (ToolbarItem item in items)
			{
				ToolbarLabel label = item as ToolbarLabel;
				ToolbarDropDownList dd = item as ToolbarDropDownList;
				string[] texts = null, values = null;
				if (dd != null)
				{
					texts = new string[dd.Items.Count];
					values = new string[dd.Items.Count];
					for (int k = 0; k < texts.Length; k++)
					{
						texts[k] = dd.Items[k].Text;
						values[k] = dd.Items[k].Value;
					}
				}
				list.Add(new object[] { item.GetType().Name, item.ID, label == null ? null : label.Text,
					label == null ? null : label.ImageUrl, item.Enabled, texts, values, dd == null ? -1 : dd.SelectedIndex });
			}
			return new Pair(base.SaveViewState(), list);
		}

		/// <summary>Brings back the items as they were: those from markup are updated in place.</summary>
		protected override void LoadViewState(object savedState)
		{
			Pair p = (Pair)savedState;
			base.LoadViewState(p.First);
			ArrayList list = (ArrayList)p.Second;
			shown = new ArrayList();
			for (int i = 0; i < list.Count; i++)
			{
				object[] s = (object[])list[i];
				// the markup's own item where the page removed others before it (it keeps the page's handlers)
				ToolbarItem item = null;
				for (int j = i; j < items.Count && item == null; j++)
					if (items[j].GetType().Name == (string)s[0] && items[j].ID == (string)s[1])
						item = items[j];
				if (item == null)
				{
					item = (ToolbarItem)Activator.CreateInstance(typeof(Toolbar).Assembly.GetType("Microsoft.Web.UI.WebControls." + (string)s[0]));
					item.ID = (string)s[1];
				}
				if (i >= items.Count || items[i] != item)
					items.AddAt(i, item);
				item.Enabled = (bool)s[4];
				if (item.Enabled)
					shown.Add(item);
				if (item is ToolbarLabel)
				{
					((ToolbarLabel)item).Text = (string)s[2];
					((ToolbarLabel)item).ImageUrl = (string)s[3];
				}
				ToolbarDropDownList dd = item as ToolbarDropDownList;
				if (dd != null)
				{
					string[] texts = (string[])s[5], values = (string[])s[6];
					dd.Items.Clear();
					for (int k = 0; k < texts.Length; k++)
						dd.Items.Add(new ListItem(texts[k], values[k]));
					dd.SelectedIndex = (int)s[7];
				}
			}
			while (items.Count > list.Count)
				items.RemoveAt(items.Count - 1);
		}
	}
}
