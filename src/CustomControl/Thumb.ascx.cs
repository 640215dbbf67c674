/*
 * A menu tile: an image, a label, a highlight shadow and a click mask inside an absolutely
 * positioned div that carries a client-side Thumb.htc behavior. Most setters both store a field
 * and copy the value into an attribute on theDiv as "True"/"False" or a number, which is how the
 * client script reads the menu number, parent, dialog size and flags. Page_Load sets the layer
 * styles only on the first request. It reads m_nSpace and m_bBold at that point, so
 * ImageLabelSpace and Bold must be set before Load runs. Setters that touch theDiv, theImage or
 * theLabel need those child controls to exist.
 */
namespace brametra.CustomControl{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	///		Thumb 的摘要说明。
	/// </summary>
	public abstract class Thumb : Control_Brametra{		
		protected System.Web.UI.HtmlControls.HtmlImage theImage;
		protected System.Web.UI.WebControls.Label theLabel;
		/// <summary>
		/// theMask gets the same picture as theImage through ImageUrl.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlImage theMask;
		protected System.Web.UI.HtmlControls.HtmlGenericControl theShadow;
		protected System.Web.UI.HtmlControls.HtmlGenericControl theDiv;

		protected string m_strTableName,m_strMenuName,m_strNavigateUrl;

		/// <summary>
		/// Top offset in pixels of the label below the image, applied on the first load only.
		/// </summary>
		protected int m_nSpace = 75;
		protected int m_nFontSize = 10;
		protected bool m_bBold = false;
		protected bool m_bEnabled = true;
        /// <summary>
        /// x and y only store values. Unlike most properties here, they write nothing to theDiv or
        /// to any style.
        /// </summary>
        protected int _x;
        protected int _y;
		protected int m_nMenuNO;
        protected int m_nParentMenuNO;
		protected bool m_bInvoked = false;
		/// <summary>
		/// 是否为最底层菜单
		/// </summary>
		protected bool m_bLeaf=false;
        /// <summary>
        /// 是否属于双击打开死对话框且子对话框可最大化打开的菜单
        /// </summary>
        protected bool m_bDialogOpenMax;

        /// <summary>
        /// 节点图片的宽度
        /// </summary>
        protected int m_nImageWidth;
        /// <summary>
        /// 节点图片的高度
        /// </summary>
        protected int m_nImageHeight;

        /// <summary>
        /// 节点所打开Dialog的宽度，默认600
        /// </summary>
        protected int _dialogWidth = 600;
        /// <summary>
        /// 节点所打开Dialog的高度，默认450
        /// </summary>
        protected int _dialogHeight = 450;

        /// <summary>
        /// Inverse of IsReactable, so the default false means the tile reacts.
        /// </summary>
        protected bool m_bDumb = false;
		/// <summary>
		/// The div styles and the behavior URL are added on every request, postbacks included,
		/// while the child element styles are added only on the first request. Example: with
		/// ApplicationPath "/app" the behavior becomes url(/app/CustomControl/Thumb.htc).
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e){
            // 设置div的样式			
			theDiv.Style.Add("z-index","1");
			theDiv.Style.Add("position","absolute");
            theDiv.Style.Add("behavior", "url(" + Request.ApplicationPath + "/CustomControl/Thumb.htc)");
			if(!IsPostBack){
				// Layers are stacked at 0,0: image at z-index 1, shadow at 2, mask at 3 on top.
				// The label sits m_nSpace pixels down, for example 75 by default.
				theImage.Attributes.Add("style",string.Format("z-index:1;LEFT: {0}px; POSITION: absolute; TOP: {1}px",0,0));
                // 设置label的样式                
                theLabel.Attributes.Add("style", string.Format("LEFT: {0}px; POSITION: absolute; TOP: {1}px;", 0, m_nSpace));
				if(m_bBold){
					theLabel.Style.Add("font-weight","bold");
				}
                // 设置shadow的样式
				if(this.m_bEnabled){
                    theShadow.Attributes.Add("style", string.Format("visibility:hidden;Z-INDEX:2;FILTER:progid:DXImageTransform.Microsoft.Alpha(opacity=50);LEFT:{0}px;TOP:{1}px;POSITION:absolute;BACKGROUND-COLOR:highlight", 0, 0));
                }
				else{
                    theShadow.Attributes.Add("style", string.Format("visibility:hidden;Z-INDEX:2;FILTER:progid:DXImageTransform.Microsoft.Alpha(opacity=50);LEFT:{0}px;TOP:{1}px;POSITION:absolute;BACKGROUND-COLOR:gray", 0, 0));
                }
                // 设置点击遮罩                
                theMask.Attributes.Add("style", string.Format("visibility:hidden;Z-INDEX:3;filter:progid:DXImageTransform.Microsoft.MaskFilter(color=Window);LEFT: {0}px; POSITION: absolute; TOP: {1}px", 0, 0));
			}
		}
		/// <summary>
		/// A new GUID, with hyphens turned into underscores, gives each instance its own ID.
		/// </summary>
		public Thumb(){ 
			// 产生随机ID值 
			this.ID = System.Guid.NewGuid().ToString().Replace("-","_");
		}

		public bool Bold{ set{ m_bBold = value; } }
		public int LabelFontSize{
			set{m_nFontSize = value;}
		}
		public int ImageLabelSpace{
			set{m_nSpace = value;}
		}
        /// <summary>
        /// The reactable attribute is written only when the setter runs, so it is absent on tiles
        /// never assigned.
        /// </summary>
        public bool IsReactable{
            get { return !m_bDumb; }
            set { 
                m_bDumb = (!value); 
                theDiv.Attributes["reactable"] = value.ToString();
            }
        }
        /// <summary>
        /// 是否为最底层菜单
        /// </summary>
		public bool IsLowestGradeMenu{
			get{ return m_bLeaf; }
			set{ m_bLeaf = value; theDiv.Attributes["isLeaf"] = value.ToString();}
		}
		
        /// <summary>
        /// 节点所打开Dialog的宽度，默认600
        /// </summary>
        public int DialogWidth {
            get { return _dialogWidth; }
            set { _dialogWidth = value; theDiv.Attributes["dialogWidth"] = value.ToString(); }
        }
        /// <summary>
        /// 节点所打开Dialog的高度，默认450
        /// </summary>
        public int DialogHeight {
            get { return _dialogHeight; }
            set { _dialogHeight = value; theDiv.Attributes["dialogHeight"] = value.ToString(); }
        }
        //
        // 属于双击打开死对话框且子对话框可最大化打开的菜单 
        // 
        public bool IsDialogOpenMax{
			get{ return m_bDialogOpenMax; }
			set{ m_bDialogOpenMax = value; theDiv.Attributes["isDialogOpenMax"] = value.ToString();}
		}		
		/// <summary>
		/// Sets both the image alt text and the label tooltip, but the getter returns only the
		/// image alt. A later LabelTip change is not reflected here.
		/// </summary>
		public string ToolTip{
			set{ 
				theImage.Alt = value;
				theLabel.ToolTip = value;}
			get{ return theImage.Alt; }
		}
		public int RelatedMenuNO{
			get{ return m_nMenuNO; }
            set { m_nMenuNO = value; theDiv.Attributes["menuNo"] = value.ToString(); }
		}
        /// <summary>
        /// 父菜单，在Position移动后保存更新布局时使用
        /// </summary>
        public int ParentMenuNO {
            get { return m_nParentMenuNO; }
            set { 
                m_nParentMenuNO = value; 
                theDiv.Attributes["parentMenuNo"] = value.ToString(); 
            }
        }
        public int x{
            get { return _x; }
            set { _x = value; }
        }
        public int y{
            get { return _y; }
            set { _y = value; }
        }
		public string ImageTip{
			get{ return theImage.Alt; }
			set{ theImage.Alt = value;}
		}
		public string LabelTip{
			get{ return theLabel.ToolTip;}
			set{theLabel.ToolTip = value;}
		}

		public string MenuName{
			get{ return m_strMenuName; }
			set{ m_strMenuName = value; }
		}
		public string NavigateUrl{
			get{ return m_strNavigateUrl; }
            // ToString is called on the value, so a null URL throws here.
            set { m_strNavigateUrl = value; theDiv.Attributes["navigateUrl"] = value.ToString(); }
		}
		public string ImageUrl{
			get{ return theImage.Src; }
			// The mask needs the same source as the image so the mask layer shows the same
			// picture.
			set{ theImage.Src = value; this.theMask.Src = value;
			}
		}
		public string Text{
			get{ return theLabel.Text; }
			set{ theLabel.Text = value; }
		}

		/// <summary>
		/// Plain flag with no div attribute, unlike most other setters.
		/// </summary>
		public bool Invoked{
			get{ return m_bInvoked; }
			set{ m_bInvoked = value; }
		}
		public bool Enabled{
			get{ return m_bEnabled; }
            set { m_bEnabled = value; theDiv.Attributes["enabled"] = value.ToString(); }
		}
        
        /// <summary>
        /// 设置此菜单子菜单数据图片宽度
        /// </summary>
        public int ImageWidth {
            get { return m_nImageWidth; }
            set { m_nImageWidth = value; theDiv.Attributes["imageWidth"] = value.ToString(); }
        }
        /// <summary>
        /// 设置此菜单子菜单数据图片高度
        /// </summary>
        public int ImageHeight {
            get { return m_nImageHeight; }
            set { m_nImageHeight = value; theDiv.Attributes["imageHeight"] = value.ToString(); }
        }
		/// <summary>
		/// Only the setter is overridden and it only changes the div's CSS visibility. The control
		/// still renders, and reading Visible returns the inherited value, which this setter does
		/// not change.
		/// </summary>
		public override bool Visible{
			set{
				if(value)
					theDiv.Style.Add("visibility","visible");
				else
					theDiv.Style.Add("visibility","hidden");
			}
		}

		

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks Page_Load before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e){
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	
	}
}
