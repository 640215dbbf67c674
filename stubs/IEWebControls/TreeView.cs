// Stand-in for Microsoft Internet Explorer WebControls 1.0 (Microsoft.Web.UI.WebControls.dll):
// TreeView, TreeBase, TreeNode, TreeNodeCollection, ExpandableValue and the click/select event
// types. Own code written from the callers in src/: the tree renders nested divs with +/- toggles
// (expanded on the client), check boxes, images, and links (NavigateUrl, Target). The selected node,
// the expanded nodes and the check boxes are posted back; a change raises SelectedIndexChange or
// Check. A click posts back at once when AutoPostBack is set or the page wired that event. The whole
// node tree is kept across postbacks in view state.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
	public enum ExpandableValue
	{
		Always,
		Auto,
		CheckOnce
	}

	public class TreeViewClickEventArgs : EventArgs
	{
		private string node;

		public TreeViewClickEventArgs(string node)
		{
			this.node = node;
		}

		/// <summary>Index ("0.1.2") of the node clicked.</summary>
		public string Node
		{
			get { return node; }
		}
	}

	public delegate void ClickEventHandler(object sender, TreeViewClickEventArgs e);

	public class TreeViewSelectEventArgs : EventArgs
	{
		private string oldNode, newNode;

		public TreeViewSelectEventArgs(string oldNode, string newNode)
		{
			this.oldNode = oldNode;
			this.newNode = newNode;
		}

		public string OldNode
		{
			get { return oldNode; }
		}

		/// <summary>Index ("0.1.2") of the node now selected.</summary>
		public string NewNode
		{
			get { return newNode; }
		}
	}

	public delegate void SelectEventHandler(object sender, TreeViewSelectEventArgs e);

	public abstract class TreeBase : BaseChildNode
	{
		private string text = "", navigateUrl = "", nodeData = "", imageUrl = "", expandedImageUrl = "",
			selectedImageUrl = "", target = "";
		private bool expanded, checkBox;
		private ExpandableValue expandable = ExpandableValue.Auto;
		private CssCollection defaultStyle = new CssCollection(), hoverStyle = new CssCollection(),
			selectedStyle = new CssCollection();

		public string Text { get { return text; } set { text = value; } }
		public string NavigateUrl { get { return navigateUrl; } set { navigateUrl = value; } }
		public string NodeData { get { return nodeData; } set { nodeData = value; } }
		public string ImageUrl { get { return imageUrl; } set { imageUrl = value; } }
		public string ExpandedImageUrl { get { return expandedImageUrl; } set { expandedImageUrl = value; } }
		public string SelectedImageUrl { get { return selectedImageUrl; } set { selectedImageUrl = value; } }
		public string Target { get { return target; } set { target = value; } }
		public bool Expanded { get { return expanded; } set { expanded = value; } }
		public bool CheckBox { get { return checkBox; } set { checkBox = value; } }
		public ExpandableValue Expandable { get { return expandable; } set { expandable = value; } }
		public CssCollection DefaultStyle { get { return defaultStyle; } }
		public CssCollection HoverStyle { get { return hoverStyle; } }
		public CssCollection SelectedStyle { get { return selectedStyle; } }
	}

	[ControlBuilder(typeof(ChildNodeBuilder))]
	public class TreeNode : TreeBase, IParserAccessor
	{
		private TreeNodeCollection nodes;
		private bool isChecked;

		public TreeNode()
		{
			nodes = new TreeNodeCollection(this);
		}

		public TreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; }
		}

		/// <summary>The parent TreeNode, or the TreeView for a root node.</summary>
		public object Parent
		{
			get { return Owner == null ? null : ((TreeNodeCollection)Owner).Parent; }
		}

		/// <summary>The node's index "0.1.2": its position in each collection from the root down.</summary>
		public string GetNodeIndex()
		{
			if (Owner == null)
				return "";
			string i = Owner.List.IndexOf(this).ToString();
			TreeNode p = Parent as TreeNode;
			return p == null ? i : p.GetNodeIndex() + "." + i;
		}

		// Markup nodes opened in this node's text but not closed (see TreeView.AddParsedSubObject).
		internal ArrayList Unclosed = new ArrayList();

		void IParserAccessor.AddParsedSubObject(object obj)
		{
			if (obj is TreeNode)
				nodes.Add((TreeNode)obj);
			else if (obj is LiteralControl)
			{
				ArrayList stack = new ArrayList();
				stack.Add(this);
				stack.AddRange(Unclosed);
				TreeView.ParseNodes(((LiteralControl)obj).Text, stack, nodes);
				stack.RemoveAt(0);
				Unclosed = stack;
			}
		}

		internal object SaveState()
		{
			object[] kids = new object[nodes.Count];
			for (int i = 0; i < kids.Length; i++)
				kids[i] = nodes[i].SaveState();
			return new object[] { ID, Text, NavigateUrl, NodeData, ImageUrl, ExpandedImageUrl, SelectedImageUrl, Target,
				Expanded, CheckBox, isChecked, (int)Expandable, DefaultStyle.ToString(), HoverStyle.ToString(),
				SelectedStyle.ToString(), kids };
		}

		internal static TreeNode LoadState(object state)
		{
			object[] s = (object[])state;
			TreeNode n = new TreeNode();
			n.ID = (string)s[0];
			n.Text = (string)s[1];
			n.NavigateUrl = (string)s[2];
			n.NodeData = (string)s[3];
			n.ImageUrl = (string)s[4];
			n.ExpandedImageUrl = (string)s[5];
			n.SelectedImageUrl = (string)s[6];
			n.Target = (string)s[7];
			n.Expanded = (bool)s[8];
			n.CheckBox = (bool)s[9];
			n.isChecked = (bool)s[10];
			n.Expandable = (ExpandableValue)(int)s[11];
			n.DefaultStyle.Parse((string)s[12]);
			n.HoverStyle.Parse((string)s[13]);
			n.SelectedStyle.Parse((string)s[14]);
			foreach (object kid in (object[])s[15])
				n.nodes.Add(LoadState(kid));
			return n;
		}
	}

	public class TreeNodeCollection : BaseChildNodeCollection
	{
		internal object Parent;

		internal TreeNodeCollection(object parent)
		{
			Parent = parent;
		}

		public TreeNode this[int index]
		{
			get { return (TreeNode)List[index]; }
		}

		public void Add(TreeNode node)
		{
			Insert(Count, node);
		}

		public void AddAt(int index, TreeNode node)
		{
			Insert(index, node);
		}
	}

	[ParseChildren(false), PersistChildren(true), ControlBuilder(typeof(ChildNodeBuilder))]
	public class TreeView : BasePostBackControl, IPostBackEventHandler, IPostBackDataHandler
	{
		private TreeNodeCollection nodes;
		private string oldSelected;
		private ArrayList checkChanged = new ArrayList();

		public event ClickEventHandler Check;
		public event SelectEventHandler SelectedIndexChange;

		public TreeView()
		{
			nodes = new TreeNodeCollection(this);
		}

		public TreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		public string Target
		{
			get { object o = ViewState["Target"]; return o == null ? "" : (string)o; }
			set { ViewState["Target"] = value; }
		}

		public string SelectedNodeIndex
		{
			get { object o = ViewState["SelectedNodeIndex"]; return o == null ? "0" : (string)o; }
			set { ViewState["SelectedNodeIndex"] = value; }
		}

		public bool ShowPlus
		{
			get { object o = ViewState["ShowPlus"]; return o == null ? true : (bool)o; }
			set { ViewState["ShowPlus"] = value; }
		}

		public bool ShowLines
		{
			get { object o = ViewState["ShowLines"]; return o == null ? true : (bool)o; }
			set { ViewState["ShowLines"] = value; }
		}

		public bool ShowToolTip
		{
			get { object o = ViewState["ShowToolTip"]; return o == null ? true : (bool)o; }
			set { ViewState["ShowToolTip"] = value; }
		}

		public bool SelectExpands
		{
			get { object o = ViewState["SelectExpands"]; return o == null ? false : (bool)o; }
			set { ViewState["SelectExpands"] = value; }
		}

		/// <summary>The node at index "0.1.2" (positions from the root collection), or null.</summary>
		public TreeNode GetNodeFromIndex(string index)
		{
			if (index == null || index.Trim() == "")
				return null;
			TreeNodeCollection c = nodes;
			TreeNode n = null;
			foreach (string part in index.Trim().Split('.'))
			{
				int i;
				try { i = int.Parse(part); }
				catch (FormatException) { return null; }
				if (i < 0 || i >= c.Count)
					return null;
				n = c[i];
				c = n.Nodes;
			}
			return n;
		}

		// Mono's page parser does not take a tag as a child of a tag of the same name, so a TreeNode
		// nested in a TreeNode reaches its parent as literal text, and the first </TreeNode> closes
		// the outer node early. The tree is put back together here from that text: open nodes are
		// kept on a stack while the markup is parsed.
		private ArrayList parseStack = new ArrayList();

		protected override void AddParsedSubObject(object obj)
		{
			TreeNode n = obj as TreeNode;
			if (n != null)
			{
				if (parseStack.Count > 0)
					((TreeNode)parseStack[parseStack.Count - 1]).Nodes.Add(n);
				else
					nodes.Add(n);
				if (n.Unclosed.Count > 0)
				{
					parseStack.Add(n);
					parseStack.AddRange(n.Unclosed);
					n.Unclosed.Clear();
					parseStack.RemoveAt(parseStack.Count - 1);
				}
			}
			else if (obj is LiteralControl)
				ParseNodes(((LiteralControl)obj).Text, parseStack, nodes);
		}

		private static Regex tagRegex = new Regex(@"<(/?)(\w+:)?TreeNode\b([^>]*?)(/?)>", RegexOptions.IgnoreCase);
		private static Regex attrRegex = new Regex(@"([\w:]+)\s*=\s*(""([^""]*)""|'([^']*)')");

		/// <summary>Builds the TreeNode tags of markup text under the open nodes of the stack.</summary>
		internal static void ParseNodes(string text, ArrayList stack, TreeNodeCollection root)
		{
			foreach (Match m in tagRegex.Matches(text))
			{
				if (m.Groups[1].Value == "/")
				{
					if (stack.Count > 0)
						stack.RemoveAt(stack.Count - 1);
					continue;
				}
				TreeNode n = new TreeNode();
				foreach (Match a in attrRegex.Matches(m.Groups[3].Value))
				{
					string name = a.Groups[1].Value;
					string value = HttpUtility.HtmlDecode(a.Groups[3].Success ? a.Groups[3].Value : a.Groups[4].Value);
					PropertyInfo p = typeof(TreeNode).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
					if (p == null || !p.CanWrite)
						continue;
					p.SetValue(n, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, value, true)
						: p.PropertyType == typeof(bool) ? (object)(string.Compare(value, "true", true) == 0) : value, null);
				}
				if (stack.Count > 0)
					((TreeNode)stack[stack.Count - 1]).Nodes.Add(n);
				else
					root.Add(n);
				if (m.Groups[4].Value != "/")
					stack.Add(n);
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// the change itself came with the posted fields (LoadPostData)
		}

		/// <summary>Reads the posted selection ({id}), expanded nodes ({id}_exp) and check boxes ({id}_chk).</summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string sel = postCollection[UniqueID];
			if (sel == null)
				return false;
			oldSelected = null;
			if (sel != SelectedNodeIndex)
			{
				oldSelected = SelectedNodeIndex;
				SelectedNodeIndex = sel;
			}
			Hashtable expanded = new Hashtable(), checkedNodes = new Hashtable();
			foreach (string i in (postCollection[UniqueID + "_exp"] + "").Split(','))
				expanded[i] = true;
			string[] chk = postCollection.GetValues(UniqueID + "_chk");
			if (chk != null)
				foreach (string i in chk)
					checkedNodes[i] = true;
			checkChanged.Clear();
			ReadPosted(nodes, "", expanded, checkedNodes);
			return oldSelected != null || checkChanged.Count > 0;
		}

		private void ReadPosted(TreeNodeCollection c, string prefix, Hashtable expanded, Hashtable checkedNodes)
		{
			for (int i = 0; i < c.Count; i++)
			{
				string idx = prefix + i;
				TreeNode n = c[i];
				n.Expanded = expanded.ContainsKey(idx);
				if (n.CheckBox && n.Checked != checkedNodes.ContainsKey(idx))
				{
					n.Checked = !n.Checked;
					checkChanged.Add(idx);
				}
				ReadPosted(n.Nodes, idx + ".", expanded, checkedNodes);
			}
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			if (oldSelected != null && SelectedIndexChange != null)
				SelectedIndexChange(this, new TreeViewSelectEventArgs(oldSelected, SelectedNodeIndex));
			foreach (string idx in checkChanged)
				if (Check != null)
					Check(this, new TreeViewClickEventArgs(idx));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			RegisterScript(true);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute("uid", UniqueID);
			if (AutoPostBack || SelectedIndexChange != null)
				writer.AddAttribute("selpost", "1");
			if (AutoPostBack || Check != null)
				writer.AddAttribute("checkpost", "1");
			if (SelectExpands)
				writer.AddAttribute("selexp", "1");
			writer.AddStyleAttribute("font-size", "9pt");
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			StringBuilder sb = new StringBuilder();
			StringBuilder exp = new StringBuilder();
			RenderNodes(sb, exp, nodes, "");
			writer.Write("<input type=\"hidden\" name=\"" + Attr(UniqueID) + "\" id=\"" + Attr(ClientID + "_sel") + "\" value=\"" + Attr(SelectedNodeIndex) + "\">");
			writer.Write("<input type=\"hidden\" name=\"" + Attr(UniqueID + "_exp") + "\" id=\"" + Attr(ClientID + "_exp") + "\" value=\"" + Attr(exp.ToString()) + "\">");
			writer.Write(sb.ToString());
			writer.Write("<script type=\"text/javascript\">_iewc.tvinit('" + Js(ClientID) + "');</script>");
		}

		private void RenderNodes(StringBuilder sb, StringBuilder exp, TreeNodeCollection c, string prefix)
		{
			for (int i = 0; i < c.Count; i++)
			{
				TreeNode n = c[i];
				string idx = prefix + i;
				string js = "'" + Js(ClientID) + "','" + idx + "'";
				bool selected = idx == SelectedNodeIndex;
				bool open = n.Expanded;
				if (open)
					exp.Append(exp.Length > 0 ? "," : "").Append(idx);
				sb.Append("<div class=\"iewc-tn\" id=\"").Append(Attr(ClientID + "_n" + idx.Replace('.', '_'))).Append("\" index=\"").Append(idx)
					.Append("\" nodeid=\"").Append(Attr(n.ID)).Append("\" nodedata=\"").Append(Attr(n.NodeData))
					.Append("\" text=\"").Append(Attr(n.Text)).Append("\" navigateurl=\"").Append(Attr(n.NavigateUrl))
					.Append("\" style=\"white-space:nowrap\">");
				if (ShowPlus)
				{
					// CheckOnce: a plus until the node has been expanded once (the page fills its children then)
					if (n.Nodes.Count > 0 || n.Expandable == ExpandableValue.Always || (n.Expandable == ExpandableValue.CheckOnce && !n.Expanded))
						sb.Append("<span class=\"iewc-tp\" onclick=\"_iewc.toggle(").Append(js).Append(")\" style=\"display:inline-block;width:12px;cursor:pointer;font-family:monospace\">")
							.Append(open ? "-" : "+").Append("</span>");
					else
						sb.Append("<span style=\"display:inline-block;width:12px\"></span>");
				}
				if (n.CheckBox)
					sb.Append("<input type=\"checkbox\" name=\"").Append(Attr(UniqueID + "_chk")).Append("\" value=\"").Append(idx).Append("\"")
						.Append(n.Checked ? " checked=\"checked\"" : "").Append(" onclick=\"_iewc.check(").Append(js).Append(")\">");
				string img = selected && n.SelectedImageUrl != "" ? n.SelectedImageUrl : open && n.ExpandedImageUrl != "" ? n.ExpandedImageUrl : n.ImageUrl;
				if (img != null && img != "")
				{
					sb.Append("<img class=\"iewc-ti\" src=\"").Append(Attr(Url(img))).Append("\" align=\"absmiddle\" border=\"0\" img=\"").Append(Attr(Url(n.ImageUrl))).Append("\"");
					if (n.ExpandedImageUrl != "")
						sb.Append(" eimg=\"").Append(Attr(Url(n.ExpandedImageUrl))).Append("\"");
					sb.Append("> ");
				}
				string dstyle = "display:inline-block;cursor:pointer;padding:0 2px;text-decoration:none;color:black;" + n.DefaultStyle.ToString();
				string sstyle = n.SelectedStyle.ToString() != "" ? n.SelectedStyle.ToString() : "background-color:#316ac5;color:white";
				string target = n.Target != "" ? n.Target : Target;
				sb.Append(n.NavigateUrl != "" ? "<a href=\"" + Attr(Url(n.NavigateUrl)) + "\"" + (target != "" ? " target=\"" + Attr(target) + "\"" : "") : "<span")
					.Append(" class=\"iewc-tt\" dstyle=\"").Append(Attr(dstyle)).Append("\" sstyle=\"").Append(Attr(sstyle))
					.Append("\" hstyle=\"").Append(Attr(n.HoverStyle.ToString())).Append("\" style=\"").Append(Attr(dstyle + (selected ? ";" + sstyle : ""))).Append("\"")
					.Append(" onclick=\"return _iewc.sel(").Append(js).Append(")\" onmouseover=\"_iewc.hover(").Append(js).Append(",1)\" onmouseout=\"_iewc.hover(").Append(js).Append(",0)\"");
				if (ShowToolTip)
					sb.Append(" title=\"").Append(Attr(System.Text.RegularExpressions.Regex.Replace(n.Text, "<[^>]*>", ""))).Append("\"");
				sb.Append(">").Append(n.Text).Append(n.NavigateUrl != "" ? "</a>" : "</span>");
				sb.Append("<div class=\"iewc-tc\" style=\"margin-left:16px;display:").Append(open ? "block" : "none").Append("\">");
				RenderNodes(sb, exp, n.Nodes, idx + ".");
				sb.Append("</div></div>");
			}
		}

		protected override object SaveViewState()
		{
			object[] list = new object[nodes.Count];
			for (int i = 0; i < list.Length; i++)
				list[i] = nodes[i].SaveState();
			return new Pair(base.SaveViewState(), list);
		}

		/// <summary>Brings back the node tree as it was rendered (it replaces the nodes from markup).</summary>
		protected override void LoadViewState(object savedState)
		{
			Pair p = (Pair)savedState;
			base.LoadViewState(p.First);
			nodes.Clear();
			foreach (object s in (object[])p.Second)
				nodes.Add(TreeNode.LoadState(s));
		}
	}
}
