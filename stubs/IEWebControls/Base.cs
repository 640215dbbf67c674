// Stand-in for Microsoft Internet Explorer WebControls 1.0 (Microsoft.Web.UI.WebControls.dll):
// the base classes BaseRichControl, BasePostBackControl, BaseChildNode, BaseChildNodeCollection and
// CssCollection, plus the markup builder and the client script the controls share. Own code written
// from the callers in src/; the controls render plain HTML and script (Chromium and IE).
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
	/// <summary>Base of the rich controls: a WebControl rendered as a div.</summary>
	public abstract class BaseRichControl : WebControl
	{
		protected BaseRichControl() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Registers the shared client script and, when asked, the postback script.</summary>
		internal void RegisterScript(bool postBack)
		{
			if (Page == null)
				return;
			Page.ClientScript.RegisterClientScriptBlock(typeof(BaseRichControl), "iewc", ClientScript);
			if (postBack)
				Page.ClientScript.GetPostBackEventReference(this, "");
		}

		internal static string Attr(string s)
		{
			return HttpUtility.HtmlAttributeEncode(s == null ? "" : s);
		}

		internal static string Js(string s)
		{
			return (s == null ? "" : s).Replace("\\", "\\\\").Replace("'", "\\'");
		}

		internal string Url(string url)
		{
			return url != null && url.StartsWith("~") ? ResolveUrl(url) : url;
		}

		// Client side. A control's "on<event>" attribute (onbuttonclick, onselectedindexchange, onexpand,
		// oncollapse, oncheck, onhover) runs with `this` = the control's element and `event` = an object
		// with srcNode/index (toolbar), oldTreeNodeIndex/newTreeNodeIndex/treeNodeIndex (tree), index (tabs);
		// setting event.returnValue=false or returning false cancels the postback. The tree element has
		// selectedNodeIndex, clickedNodeIndex, hoverNodeIndex and getTreeNode("0.1"), whose element has the
		// attributes index, nodeid, nodedata, text, navigateurl; the tab strip element has selectedIndex.
		private const string ClientScript = @"<script type=""text/javascript"">
var _iewc={
el:function(id){return document.getElementById(id);},
fire:function(el,name,ev){var h=el.getAttribute('on'+name);ev.type=name;ev.returnValue=true;
 if(h){if(new Function('event',h).call(el,ev)===false)ev.returnValue=false;}return ev.returnValue!==false;},
post:function(el,arg){if(el.getAttribute('uid')&&typeof(__doPostBack)=='function')__doPostBack(el.getAttribute('uid'),arg);},
tb:function(id,itemId,i,arg){var el=_iewc.el(id);
 if(_iewc.fire(el,'buttonclick',{srcNode:{id:itemId,index:i},index:i}))_iewc.post(el,arg);},
kid:function(n,cls){for(var i=0;i<n.childNodes.length;i++)if(n.childNodes[i].className==cls)return n.childNodes[i];return null;},
tn:function(id,idx){return _iewc.el(id+'_n'+String(idx).replace(/\./g,'_'));},
tvinit:function(id){var el=_iewc.el(id);el.selectedNodeIndex=_iewc.el(id+'_sel').value;el.clickedNodeIndex=el.selectedNodeIndex;
 el.hoverNodeIndex='';el.getTreeNode=function(idx){return _iewc.tn(id,idx);};},
toggle:function(id,idx){var el=_iewc.el(id),n=_iewc.tn(id,idx),c=_iewc.kid(n,'iewc-tc'),p=_iewc.kid(n,'iewc-tp'),img=_iewc.kid(n,'iewc-ti');
 var open=c.style.display=='none';
 if(!_iewc.fire(el,open?'expand':'collapse',{treeNodeIndex:idx}))return;
 c.style.display=open?'block':'none';if(p)p.innerHTML=open?'-':'+';
 if(img&&img.getAttribute('eimg'))img.src=img.getAttribute(open?'eimg':'img');
 var h=_iewc.el(id+'_exp'),a=h.value?h.value.split(','):[],b=[];
 for(var i=0;i<a.length;i++)if(a[i]!=idx)b.push(a[i]);if(open)b.push(idx);h.value=b.join(',');},
sel:function(id,idx){var el=_iewc.el(id),old=el.selectedNodeIndex,o=_iewc.tn(id,old),n=_iewc.tn(id,idx);
 el.clickedNodeIndex=idx;
 if(old!=idx){if(o){var t=_iewc.kid(o,'iewc-tt');t.style.cssText=t.getAttribute('dstyle');}
  var s=_iewc.kid(n,'iewc-tt');s.style.cssText=s.getAttribute('dstyle')+';'+s.getAttribute('sstyle');
  el.selectedNodeIndex=idx;_iewc.el(id+'_sel').value=idx;
  if(!_iewc.fire(el,'selectedindexchange',{oldTreeNodeIndex:old,newTreeNodeIndex:idx}))return false;}
 if(el.getAttribute('selexp')&&_iewc.kid(n,'iewc-tc').childNodes.length)_iewc.toggle(id,idx);
 if(n.getAttribute('navigateurl'))return true;
 if(el.getAttribute('selpost')&&old!=idx)_iewc.post(el,'');return false;},
hover:function(id,idx,on){var el=_iewc.el(id),t=_iewc.kid(_iewc.tn(id,idx),'iewc-tt');
 t.style.cssText=t.getAttribute('dstyle')+(idx==el.selectedNodeIndex?';'+t.getAttribute('sstyle'):'')+(on?';'+t.getAttribute('hstyle'):'');
 if(on){el.hoverNodeIndex=idx;_iewc.fire(el,'hover',{treeNodeIndex:idx});}},
check:function(id,idx){var el=_iewc.el(id);_iewc.fire(el,'check',{treeNodeIndex:idx});if(el.getAttribute('checkpost'))_iewc.post(el,'');},
tab:function(id,i){var el=_iewc.el(id),h=_iewc.el(id+'_sel'),cells=el.getElementsByTagName('td'),k=0;
 if(h.value==String(i))return;var old=h.value;h.value=i;el.selectedIndex=i;
 for(var j=0;j<cells.length;j++)if(cells[j].getAttribute('tab')!=null){cells[j].style.cssText=cells[j].getAttribute(k==i?'sstyle':'dstyle');k++;}
 var mp=el.getAttribute('target')?_iewc.el(el.getAttribute('target')):null;k=0;
 if(mp)for(var j=0;j<mp.childNodes.length;j++)if(mp.childNodes[j].nodeType==1&&mp.childNodes[j].getAttribute('pageview')){mp.childNodes[j].style.display=k==i?'block':'none';k++;}
 if(_iewc.fire(el,'selectedindexchange',{index:i,oldIndex:old})&&el.getAttribute('selpost'))_iewc.post(el,'');}
};
</script>
";
	}

	/// <summary>Base of the controls that post back.</summary>
	public abstract class BasePostBackControl : BaseRichControl
	{
		public virtual bool AutoPostBack
		{
			get { object o = ViewState["AutoPostBack"]; return o == null ? false : (bool)o; }
			set { ViewState["AutoPostBack"] = value; }
		}
	}

	/// <summary>A child node (toolbar item, tree node, tab): not a control, kept by its owner.</summary>
	public abstract class BaseChildNode
	{
		private string id;
		internal BaseChildNodeCollection Owner;

		public string ID
		{
			get { return id == null ? "" : id; }
			set { id = value; }
		}

		/// <summary>Removes the node from the collection that holds it.</summary>
		public void Remove()
		{
			if (Owner != null)
				Owner.Remove(this);
		}
	}

	/// <summary>An ordered list of child nodes.</summary>
	public abstract class BaseChildNodeCollection : ICollection
	{
		internal ArrayList List = new ArrayList();

		public int Count
		{
			get { return List.Count; }
		}

		public void Clear()
		{
			foreach (BaseChildNode n in List)
				n.Owner = null;
			List.Clear();
		}

		public void RemoveAt(int index)
		{
			((BaseChildNode)List[index]).Owner = null;
			List.RemoveAt(index);
		}

		internal void Remove(BaseChildNode node)
		{
			int i = List.IndexOf(node);
			if (i >= 0)
				RemoveAt(i);
		}

		internal void Insert(int index, BaseChildNode node)
		{
			if (node.Owner != null)
				node.Owner.Remove(node);
			node.Owner = this;
			List.Insert(index, node);
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}
	}

	/// <summary>CSS name/value pairs of a node style; ToString() gives the CSS text.</summary>
	public class CssCollection
	{
		private ArrayList names = new ArrayList();
		private Hashtable values = new Hashtable();

		public void Add(string name, string value)
		{
			name = name.Trim().ToLower();
			if (!values.ContainsKey(name))
				names.Add(name);
			values[name] = value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string n in names)
				sb.Append(n).Append(':').Append(values[n]).Append(';');
			return sb.ToString();
		}

		internal void Parse(string css)
		{
			foreach (string part in css.Split(';'))
			{
				int i = part.IndexOf(':');
				if (i > 0)
					Add(part.Substring(0, i), part.Substring(i + 1));
			}
		}
	}

	/// <summary>
	/// Markup builder of the controls whose children are nodes (toolbar items, tree nodes, tabs, page
	/// views): a child tag names a type of this assembly (or asp:ListItem), with or without prefix.
	/// </summary>
	public class ChildNodeBuilder : ControlBuilder
	{
		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			string name = tagName.Substring(tagName.IndexOf(':') + 1);
			if (string.Compare(name, "ListItem", true) == 0)
				return typeof(ListItem);
			return typeof(ChildNodeBuilder).Assembly.GetType("Microsoft.Web.UI.WebControls." + name, false, true);
		}

		public override bool AllowWhitespaceLiterals()
		{
			return false;
		}
	}
}
