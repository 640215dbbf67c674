// Stand-in for Microsoft Internet Explorer WebControls 1.0 (Microsoft.Web.UI.WebControls.dll):
// TabStrip, TabItem, Tab, TabSeparator, TabItemCollection, MultiPage and PageView. Own code written
// from the callers in src/: a click on a tab shows the matching PageView of the MultiPage named by
// TargetID on the client; the selected index is posted back and a change raises SelectedIndexChange
// (at once when AutoPostBack is set or the page wired that event).
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
	public abstract class TabItem : BaseChildNode
	{
		private string text = "";

		public string Text
		{
			get { return text; }
			set { text = value; }
		}
	}

	public class Tab : TabItem
	{
	}

	public class TabSeparator : TabItem
	{
	}

	public class TabItemCollection : BaseChildNodeCollection
	{
		public TabItem this[int index]
		{
			get { return (TabItem)List[index]; }
		}

		public void Add(TabItem item)
		{
			Insert(Count, item);
		}
	}

	[ParseChildren(false), PersistChildren(true), ControlBuilder(typeof(ChildNodeBuilder))]
	public class TabStrip : BasePostBackControl, IPostBackEventHandler, IPostBackDataHandler
	{
		private TabItemCollection items = new TabItemCollection();

		public event EventHandler SelectedIndexChange;

		public TabItemCollection Items
		{
			get { return items; }
		}

		/// <summary>Position of the selected tab among the Tab items (separators not counted).</summary>
		public int SelectedIndex
		{
			get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
			set { ViewState["SelectedIndex"] = value; }
		}

		/// <summary>ID of the MultiPage whose page views the tabs switch.</summary>
		public string TargetID
		{
			get { object o = ViewState["TargetID"]; return o == null ? "" : (string)o; }
			set { ViewState["TargetID"] = value; }
		}

		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabItem)
				items.Add((TabItem)obj);
		}

		private MultiPage Target
		{
			get { return TargetID == "" || NamingContainer == null ? null : NamingContainer.FindControl(TargetID) as MultiPage; }
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// the change itself came with the posted field (LoadPostData)
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			int i;
			try { i = int.Parse(postCollection[UniqueID]); }
			catch (Exception) { return false; }
			if (i == SelectedIndex)
				return false;
			SelectedIndex = i;
			if (Target != null)
				Target.SelectedIndex = i;
			return true;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			if (SelectedIndexChange != null)
				SelectedIndexChange(this, EventArgs.Empty);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			RegisterScript(true);
			if (Target != null)
				Target.SelectedIndex = SelectedIndex;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute("uid", UniqueID);
			if (Target != null)
				writer.AddAttribute("target", Target.ClientID);
			if (AutoPostBack || SelectedIndexChange != null)
				writer.AddAttribute("selpost", "1");
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			const string dstyle = "padding:2px 10px;border:1px solid #808080;border-bottom-color:#808080;background-color:#d4d0c8;cursor:pointer;white-space:nowrap";
			const string sstyle = "padding:2px 10px;border:1px solid #808080;border-bottom-color:#fff;background-color:#fff;font-weight:bold;white-space:nowrap";
			writer.Write("<input type=\"hidden\" name=\"" + Attr(UniqueID) + "\" id=\"" + Attr(ClientID + "_sel") + "\" value=\"" + SelectedIndex + "\">");
			writer.Write("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"font-size:9pt\"><tr>");
			int k = 0;
			foreach (TabItem item in items)
			{
				if (item is Tab)
				{
					writer.Write("<td tab=\"" + k + "\" dstyle=\"" + dstyle + "\" sstyle=\"" + sstyle + "\" style=\"" + (k == SelectedIndex ? sstyle : dstyle)
						+ "\" onclick=\"_iewc.tab('" + Js(ClientID) + "'," + k + ")\">" + item.Text + "</td>");
					k++;
				}
				else
					writer.Write("<td style=\"width:2px;border-bottom:1px solid #808080\">" + item.Text + "</td>");
			}
			writer.Write("</tr></table>");
		}
	}

	/// <summary>Holds the PageViews; the one at SelectedIndex shows.</summary>
	[ParseChildren(false), PersistChildren(true), ControlBuilder(typeof(ChildNodeBuilder))]
	public class MultiPage : BasePostBackControl
	{
		public int SelectedIndex
		{
			get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
			set { ViewState["SelectedIndex"] = value; }
		}

		protected override void AddParsedSubObject(object obj)
		{
			if (obj is PageView)
				Controls.Add((PageView)obj);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			int k = 0;
			foreach (Control c in Controls)
			{
				PageView pv = c as PageView;
				if (pv == null)
					continue;
				pv.Shown = k++ == SelectedIndex;
				pv.RenderControl(writer);
			}
		}
	}

	/// <summary>One page of a MultiPage: a div with the controls of its markup.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class PageView : BasePostBackControl
	{
		internal bool Shown = true;

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute("pageview", "1");
			if (!Shown)
				writer.AddStyleAttribute("display", "none");
		}
	}
}
