/*
 * Renders a menu icon made of an image and a label at an absolute position, with a shadow and a
 * mask overlay that appear when it is clicked. A single click highlights it and loads a detail
 * frame. A double-click posts back, and the server then either opens the entry's URL in a new
 * window, for a leaf, or shows its child menu. Properties set before Load control layout and
 * window size. Page_Load writes styles and handlers on the first request and on postback checks
 * the posted Event field. PreRender emits that field, the sizing script and a per-button
 * childWindow variable, so a later double-click can focus an open window instead of posting back.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
namespace brametra.CustomControl
{
	/// <summary>
	///		MenuImageButton 的摘要说明。
	/// </summary>
	public abstract class MenuImageButton : Control_Brametra
	{
		protected System.Web.UI.HtmlControls.HtmlImage theImage;
		protected System.Web.UI.WebControls.Label theLabel;
		protected System.Web.UI.HtmlControls.HtmlImage theMask;
		protected System.Web.UI.HtmlControls.HtmlGenericControl theShadow;
		protected System.Web.UI.HtmlControls.HtmlGenericControl theDiv;

		protected string _sTableName;
		/// <summary>
		/// These are the absolute pixel position of theDiv. The label sits at the same left and
		/// _nSpace pixels lower, so y 20 with the default 75 puts the label top at 95px.
		/// </summary>
		protected int _x, _y;
		protected bool _bInvoked=false;
		protected string _sMenuName;
		protected string _sNavigateUrl;
		/// <summary>
		/// Chooses what a double-click does: a leaf opens NavigateUrl in a window, and any other
		/// entry shows its child menu.
		/// </summary>
		protected bool _bLeaf=false;
		/// <summary>
		/// When true (IsReactable false), the button gets no mouse handlers, no client functions
		/// and no Event field, and it ignores double-click postbacks.
		/// </summary>
		protected bool _bDumb=false;
		protected int _nSpace=75;
		protected int _nFontSize=10;
		protected int _nMenuNO;
		protected int _nParentMenuNO;
		protected bool _bBold=false;
		protected int _dialogWidth=600;
		protected int _dialogHeight=450;
		/// <summary>
		/// Backs IsDialogOpenMax. When true, the window opens at the full available screen size and
		/// the dialog width and height are not used.
		/// </summary>
		public bool _bDialogOpenMax;	// 以最大窗口尺寸打开
		public MenuImageButton()
		{
			// Hyphens are replaced because ClientID becomes part of JavaScript function and
			// variable names, where "-" is not allowed.
			ID = System.Guid.NewGuid().ToString().Replace("-", "_");
		}
		/// <summary>
		/// The write-only settings are read only in the first-request branch of Page_Load, so they
		/// must be set before Load.
		/// </summary>
		public bool Bold
		{
			set
			{
				_bBold=value;
			}
		}
		public int LabelFontSize
		{
			set
			{
				_nFontSize=value;
			}
		}
		public int ImageLabelSpace
		{
			set
			{
				_nSpace=value;
			}
		}
		public bool IsReactable
		{
			get
			{
				return !_bDumb;
			}
			set
			{
				_bDumb=!value;
			}
		}
		public bool IsLowestGradeMenu
		{
			get
			{
				return _bLeaf;
			}
			set
			{
				_bLeaf=value;
			}
		}
		public int DialogWidth
		{
			get
			{
				return _dialogWidth;
			}
			set
			{
				_dialogWidth=value;
			}
		}
		public int DialogHeight
		{
			get
			{
				return _dialogHeight;
			}
			set
			{
				_dialogHeight=value;
			}
		}
		public bool IsDialogOpenMax
		{
			get
			{
				return _bDialogOpenMax;
			}
			set
			{
				_bDialogOpenMax=value;
			}
		}
		/// <summary>
		/// Setting writes both the image alt and the label tooltip; getting returns only the image
		/// alt.
		/// </summary>
		public string ToolTip
		{
			get
			{
				return theImage.Alt;
			}
			set
			{
				theImage.Alt=value;
				theLabel.ToolTip=value;
			}
		}
		public int RelatedMenuNO
		{
			get
			{
				return _nMenuNO;
			}
			set
			{
				_nMenuNO=value;
			}
		}
		public int ParentMenuNO
		{
			get
			{
				return _nParentMenuNO;
			}
			set
			{
				_nParentMenuNO=value;
			}
		}
		public int x
		{
			get
			{
				return _x;
			}
			set
			{
				_x=value;
			}
		}
		public int y
		{
			get
			{
				return _y;
			}
			set
			{
				_y=value;
			}
		}
		public string ImageTip
		{
			get
			{
				return theImage.Alt;
			}
			set
			{
				theImage.Alt=value;
			}
		}
		public string LabelTip
		{
			get
			{
				return theLabel.ToolTip;
			}
			set
			{
				theLabel.ToolTip=value;
			}
		}
		public string MenuName
		{
			get
			{
				return _sMenuName;
			}
			set
			{
				_sMenuName=value;
			}
		}
		public string NavigateUrl
		{
			get
			{
				return _sNavigateUrl;
			}
			set
			{
				_sNavigateUrl=value;
			}
		}
		public string ImageUrl
		{
			get
			{
				return theImage.Src;
			}
			set
			{
				// The mask gets the same picture so the overlay shown on click covers the image's
				// shape.
				theImage.Src=value;
				theMask.Src=value;
			}
		}
		public string Text
		{
			set
			{
				theLabel.Text=value;
			}
			get
			{
				return theLabel.Text;
			}
		}
		public bool Invoked
		{
			get
			{
				return _bInvoked;
			}
			set
			{
				_bInvoked=value;
			}
		}
		/// <summary>
		/// Handlers receive the argument script by reference and append JavaScript to it. The
		/// script is inserted right after dialogArguments is created and before window.open, so it
		/// can set properties on that object.
		/// </summary>
		public 	delegate	void	dlgtInitDialogArguments(MenuImageButton mibSender,ref string sClientScriptArguments);
		public	event	dlgtInitDialogArguments	funcInitDialogArguments;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				if (!_bDumb)
				{
					this.theImage.Attributes.Add("onmouseover",ClientID+"_ChangePhotoAndText(this,0);");
					this.theImage.Attributes.Add("onmouseout",ClientID+"_ChangePhotoAndText(this,1)");
					this.theDiv.Attributes.Add("onclick",ClientID+"_theImage_onclick()");
					this.theDiv.Attributes.Add("ondblclick",ClientID+"_theImage_ondblclick()");
				}
				// z-index 201 keeps the button below the shadow (202) and the mask (203) that
				// appear on click.
				this.theDiv.Attributes.Add("style",string.Format("z-index:201;LEFT: {0}px; POSITION: absolute; TOP: {1}px;",_x,_y));
				this.theImage.Attributes.Add("style",string.Format("z-index:201;LEFT: {0}px; POSITION: ; TOP: {1}px",0,0));
				this.theLabel.Attributes.Add("style",string.Format("z-index:201;LEFT: {0}px; POSITION: absolute; TOP: {1}px;font-size:{2}pt",_x,_y+_nSpace,_nFontSize));
				if (_bBold)
					this.theLabel.Style.Add("font-weight","bold");
				this.theShadow.Attributes.Add("style",string.Format("visibility:hidden;Z-INDEX:202;FILTER:progid:DXImageTransform.Microsoft.Alpha(opacity=50);LEFT:{0}px;TOP:{1}px;POSITION:absolute;BACKGROUND-COLOR:highlight",0,0));
				this.theMask.Attributes.Add("style",string.Format("visibility:hidden;Z-INDEX:203;filter:progid:DXImageTransform.Microsoft.MaskFilter(color=Window);LEFT: {0}px; POSITION: absolute; TOP: {1}px",0,0));
				// An invoked button (the entry the page was opened for) opens its page at once.
				if (_bInvoked)
					OutputClientScript_ShowDialog();
			}
			else
			{
				// The postback belongs to this button only when the posted Event field equals the
				// name its double-click script writes before submitting.
				if (!_bDumb && Page.Request["Event"]==ClientID+"_theImage_dblclick")
				{
					if (_bLeaf)
					{
						Session["nMenuNO"]=_nMenuNO;
						OutputClientScript_ShowDialog();	
					}
					else
						OutputClientScript_ShowChildrenMenu();	
				}
			}
			// The client functions are registered on every request, postbacks included, unlike the
			// first-request styling above.
			if (!_bDumb)
			{
				OutputClientScript_Function_theImage_OnClick();
				OutputClientScript_Function_theImage_OnDblClick();
				OutputClientScript_Function_ChangePhotoAndText();
			}
		}
		private void OutputClientScript_Function_theImage_OnDblClick()
		{
			sClientScript="<script laguage=javascript>\n";
			sClientScript+="function "+ClientID+"_theImage_ondblclick(){\n";
			// A stored window is focused. If focus throws, the button posts back just as it does
			// when no window is stored, and the server opens the window again.
			sClientScript+="\tif (childWindow_"+ClientID+"!=null)\n";
			sClientScript+="\t{\n";
			sClientScript+="\t\ttry\n";
			sClientScript+="\t\t{\n";
			sClientScript+="\t\t\tchildWindow_"+ClientID+".focus();\n";
			sClientScript+="\t\t}\n";
			sClientScript+="\t\tcatch(e)\n";
			sClientScript+="\t\t{\n";
			sClientScript+="\t\t\tdocument.forms[0].Event.value='"+ClientID+"_theImage_dblclick';\n";
			sClientScript+="\t\t\tdocument.forms[0].submit();\n";
			sClientScript+="\t\t}\n";
			sClientScript+="\t\t}\n";
			sClientScript+="\telse{\n";
			sClientScript+="\t\tdocument.forms[0].Event.value='"+ClientID+"_theImage_dblclick';\n";
			sClientScript+="\t\tdocument.forms[0].submit();\n";
			sClientScript+="\t}\n";
			sClientScript+="}\n";
			sClientScript+="</script>\n";
			Page.RegisterClientScriptBlock (ClientID+"_Function_theImage_OnDblClick",sClientScript);
		}
		private void OutputClientScript_Function_theImage_OnClick()
		{
			sClientScript="<script laguage=javascript>\n";
			sClientScript+="function "+ClientID+"_theImage_onclick(){\n";
			sClientScript+="\tMenuImageButton_Reset();";
			// Child elements have ids of the form ClientID_childID, which is how the script
			// reaches this button's mask, shadow and label.
			sClientScript+="\tdocument.all."+ClientID+"_theMask.style.visibility='visible';\n";
			sClientScript+="\tdocument.all."+ClientID+"_theShadow.style.visibility='visible';\n";
			sClientScript+="\t"+ClientID+"_theLabel.style.background='Highlight';\n";
			sClientScript+="\t"+ClientID+"_theLabel.style.color='HighlightText';\n";
			// Loads the parent frameset's 'detail' frame with this entry's parent and own menu
			// numbers.
			sClientScript+="\twindow.parent.frames['detail'].location='DisplayDetail.aspx?nParentMenuID="+_nParentMenuNO.ToString()+"&nSelectedMenuID="+_nMenuNO.ToString()+"';\n";
			sClientScript+="}\n";
			sClientScript+="</script>\n";
			Page.RegisterStartupScript(ClientID+"_Function_theImage_OnClick",sClientScript);
		}
		private void OutputClientScript_Function_ChangePhotoAndText()
		{
			sClientScript="<script language=javascript>\n";
			sClientScript+="function "+ClientID+"_ChangePhotoAndText(cur,which){\n";
			sClientScript+="\tif (which==0){\n";
			// Hovering swaps "name.ext" for "name_.ext" and mouse-out swaps it back. replace
			// changes only the last "." of the URL, the one before the file
			// extension.
			sClientScript+="\t\tcur.src=cur.src.replace(/\\.([^.\\/]*)$/,\"_.$1\");\n";
			sClientScript+="\t}\n";
			sClientScript+="\telse{\n";
			sClientScript+="\t\tcur.src=cur.src.replace(\"_.\",\".\");\n";
			sClientScript+="\t}\n";
			sClientScript+="}\n";
			sClientScript+="</script>\n";
			Page.RegisterClientScriptBlock(ClientID+"_ChangePhotoAndText",sClientScript);
		}
		private void OutputClientScript_ShowDialog()
		{
			string sClientScriptArguments="";
			string sShowDialogMethod;
			sClientScript="<script language=javascript>\n";
			sShowDialogMethod="\tvar dialogArguments=new Object();\n";
			// Each subscriber may append to sClientScriptArguments; with none, only an empty line
			// follows the dialogArguments object.
			if (funcInitDialogArguments!=null)
				funcInitDialogArguments(this,ref sClientScriptArguments);
			sShowDialogMethod+=sClientScriptArguments+"\n;";
			// The maximized window is not stored in childWindow_<ClientID>, so a later
			// double-click on this button posts back instead of focusing it.
			if (IsDialogOpenMax)
				sShowDialogMethod+="\twindow.open(\""+_sNavigateUrl+"\",'_blank',\"height=\"+screen.availHeight+\",width=\"+screen.availWidth+\",left=0,top=0,directories=no,location =no,menubar =no,resizable=yes,titlebar=no,toolbar=no\");\n";
			else
			{
				string sFeatures=string.Format("width={0},height={1},directories=no,scrollbars=yes,location=no,menubar=no,status=no,toolbar=no,resizable=yes",_dialogWidth,_dialogHeight);
				sShowDialogMethod+="\tvar sFeatures=\""+sFeatures+"\";\n";
				// Centres the window: availWidth 1024 and width 600 give left (1024-12-600)/2 =
				// 206, and availHeight 768 and height 450 give top 159.
				sShowDialogMethod+="\tsFeatures+=\",left=\"+(screen.availWidth-12-"+_dialogWidth.ToString()+")/2;\n";
				sShowDialogMethod+="\tsFeatures+=\",top=\"+(screen.availHeight-"+_dialogHeight.ToString()+")/2;\n";
				sShowDialogMethod+="childWindow_"+ClientID+"=window.open('"+_sNavigateUrl+"','_blank',sFeatures);\n";
			}
			sClientScript+=sShowDialogMethod;
			sClientScript+="</script>\n";
			Page.RegisterStartupScript(ClientID+"_ShowDialog",sClientScript);
		}
		private void OutputClientScript_ShowChildrenMenu()
		{
			string sExecBlock="";
			// Selects this entry in the 'contents' frame by setting nSelectMenuID and firing a
			// click on btnExpandAndSelect. It then reloads this frame as MainFrame.aspx with this
			// menu as the parent.
			sExecBlock+="var oContents=window.parent.frames['contents'];\n";
			sExecBlock+="oContents.document.all.nSelectMenuID.value="+_nMenuNO.ToString()+";\n";
			sExecBlock+="oContents.document.all.btnExpandAndSelect.fireEvent(\"onclick\",oContents.event);\n";
			sExecBlock+="document.location='MainFrame.aspx?nParentMenuID="+_nMenuNO+"'";
			JSUtil.ExecuteBlock(Page,sExecBlock);
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.MenuImageButton_PreRender);
		}
		#endregion

		private void MenuImageButton_PreRender(object sender, System.EventArgs e)
		{
			// Emits the Event hidden field carrying the value just posted; the double-click script
			// writes document.forms[0].Event, so it needs this field on the page.
			if (!_bDumb)
				Page.RegisterHiddenField("Event",Page.Request["Event"]);
			string sExecStartup="";
			// Sizes the div and the shadow to the image's rendered size, so the clickable area and
			// the highlight match the picture.
			sExecStartup+="document.all."+ClientID+"_theDiv.style.width=document.all."+ClientID+"_theImage.clientWidth;\n";
			sExecStartup+="document.all."+ClientID+"_theDiv.style.height=document.all."+ClientID+"_theImage.clientHeight;\n";
			sExecStartup+="document.all."+ClientID+"_theShadow.style.width=document.all."+ClientID+"_theImage.clientWidth;\n";
			sExecStartup+="document.all."+ClientID+"_theShadow.style.height=document.all."+ClientID+"_theImage.clientHeight";
			JSUtil.ExecuteStartup(Page,sExecStartup);
			// Declares childWindow_<ClientID> with no value. Because undefined != null is false,
			// the double-click function posts back directly until a window has been stored.
			JSUtil.ExecuteBlock(Page,"var childWindow_"+ClientID);
		}
	}
}
