/*
 * Server half of a client-side table attached to oDiv through the Dtable.htc behavior. Properties
 * pass text and layout to that behavior as oDiv attributes. On every render, PreRender registers
 * empty hidden fields prefixed with the control's ClientID. On postback, Page_Load reads the
 * clicked and double-clicked row and column back from those fields and raises
 * OnSelectedIndexChanged and OnDblClick. Because the fields are registered empty each time, a
 * click is reported only on the postback that carries it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.CommonUtility.tianUtility
{
	public class Dtable : System.Web.UI.UserControl
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl oDiv;

		protected bool bControl = false;//单击时是否按下Control键
		protected bool bSelected = false;//被单击位是否被选中
		protected string _tableHeight;
		protected string _tableWidth;
		/// <summary>
		/// -1 means no click was posted in this request. UpdateSelection sets the real value from
		/// the hidden fields.
		/// </summary>
		protected int iMouseClickedRowIndex = -1;
		protected int iMouseClickedColumnIndex = -1;
		protected int iMouseDblClickedRowIndex = -1;
		protected int iMouseDblClickedColumnIndex = -1;
		protected int iCursor = -1;

		protected string f_row00Text = "";
		public string Row00Text
		{
			get { return f_row00Text; }
			set 
			{ 
				// The setter writes straight to oDiv, so oDiv must exist and a null value throws
				// on ToString. The same holds for every RowNNText setter.
				oDiv.Attributes["row00Text"] = value.ToString();
				f_row00Text = value; 
			}
		}

		protected string f_row01Text = "";
		public string Row01Text
		{
			get { return f_row01Text; }
			set 
			{ 
				oDiv.Attributes["row01Text"] = value.ToString();
				f_row01Text = value; 
			}
		}

		protected string f_row02Text = "";
		public string Row02Text
		{
			get { return f_row02Text; }
			set 
			{ 
				oDiv.Attributes["row02Text"] = value.ToString();
				f_row02Text = value; 
			}
		}

		protected string f_row10Text = "";
		public string Row10Text
		{
			get { return f_row10Text; }
			set 
			{ 
				oDiv.Attributes["row10Text"] = value.ToString();
				f_row10Text = value; 
			}
		}

		protected string f_row20Text = "";
		public string Row20Text
		{
			get { return f_row20Text; }
			set 
			{ 
				oDiv.Attributes["row20Text"] = value.ToString();
				f_row20Text = value; 
			}
		}

		protected string f_row30Text = "";
		public string Row30Text
		{
			get { return f_row30Text; }
			set 
			{ 
				oDiv.Attributes["row30Text"] = value.ToString();
				f_row30Text = value; 
			}
		}

		protected string f_row42Text = "";
		public string Row42Text
		{
			get { return f_row42Text; }
			set 
			{ 
				oDiv.Attributes["row42Text"] = value.ToString();
				f_row42Text = value; 
			}
		}


		public event delegateSelectedIndexChangedEventHandler OnSelectedIndexChanged;
		public event delegateDblClickEventHandler OnDblClick;
		/// <summary>
		///属性
		/// </summary>
		public int Left
		{
			// Layout values live only in oDiv's attributes. A missing attribute reads as 0, and a
			// non-numeric one makes int.Parse throw.
			get{return oDiv.Attributes["tableLeft"]==null?0:int.Parse(oDiv.Attributes["tableLeft"]);}
			set{oDiv.Attributes["tableLeft"] = value.ToString();}
		}
		public int Top
		{
			get{return oDiv.Attributes["tableTop"]==null?0:int.Parse(oDiv.Attributes["tableTop"]);}
			set{oDiv.Attributes["tableTop"] = value.ToString();}
		}
		public int Width
		{
			get{return oDiv.Attributes["tableWidth"]==null?0:int.Parse(oDiv.Attributes["tableWidth"]);}
			set{oDiv.Attributes["tableWidth"] = value.ToString();}
		}
		public int Height
		{
			get{return oDiv.Attributes["tableHeight"]==null?0:int.Parse(oDiv.Attributes["tableHeight"]);}
			set{oDiv.Attributes["tableHeight"] = value.ToString();}
		}

		public enum GridAlign{Full = 0, Left = 1, Top = 2, Right = 3 ,Bottom = 4, None = 5}
		private GridAlign _Align = GridAlign.None;
		public Dtable.GridAlign Align
		{
			get {return _Align;}
			set{_Align = value;}
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Building the URL from ApplicationPath points at the same .htc file whatever page
			// hosts the control.
			oDiv.Style.Add("behavior","url(" + this.Request.ApplicationPath+"/CommonUtility/tianUtility/Dtable.htc)");

			// This call must come before the check below, because it is what fills the clicked
			// indices from the posted fields.
			UpdateSelection();
			if(iMouseClickedRowIndex != -1)
			{
				if(OnSelectedIndexChanged !=null)
				{
					OnSelectedIndexChanged(iMouseClickedRowIndex,iMouseClickedColumnIndex);
				}
			}
			// The column field is parsed whenever the row field is non-empty, so both must be
			// posted together or int.Parse throws.
			if(Request[this.ClientID+"_iMouseDblClickedRowIndex"] != null && Request[this.ClientID+"_iMouseDblClickedRowIndex"] != "")
			{
				iMouseDblClickedRowIndex = int.Parse(Request[this.ClientID+"_iMouseDblClickedRowIndex"]);
				iMouseDblClickedColumnIndex = int.Parse(Request[this.ClientID+"_iMouseDblClickedColumnIndex"]);
			}
			if(iMouseDblClickedRowIndex != -1)
			{
				if(OnDblClick !=null)
				{
					OnDblClick(iMouseDblClickedRowIndex,iMouseDblClickedColumnIndex);
				}
			}

			// Gives the client behavior the same ClientID that prefixes the hidden field names.
			oDiv.Attributes["tableID"] = this.ClientID;
		}

		protected void UpdateSelection()
		{
			if(Request[this.ClientID+"_iMouseClickedRowIndex"] != null && Request[this.ClientID+"_iMouseClickedRowIndex"] != "")
			{
				iMouseClickedRowIndex = int.Parse(Request[this.ClientID+"_iMouseClickedRowIndex"]);
				iMouseClickedColumnIndex = int.Parse(Request[this.ClientID+"_iMouseClickedColumnIndex"]);
				// bool.Parse accepts only "true" or "false" in any case, so a missing or other
				// value in the _bCtrl field throws.
				bool MultiSelect = bool.Parse(Request[this.ClientID+"_bCtrl"]);
				if(MultiSelect && GetSelectedItemIndex() == iMouseClickedRowIndex)
				{
					bSelected = false;
				}
				else
				{
					bSelected = true;
				}
			}
		}

		public int GetSelectedItemIndex()
		{
			return iMouseClickedRowIndex;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run here so Page_Load and Dtable_PreRender are wired before the
		/// Load and PreRender stages fire.
		/// </summary>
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
			this.PreRender +=new EventHandler(Dtable_PreRender);
		}
		#endregion

		private void Dtable_PreRender(object sender, System.EventArgs e)
		{
			// These defaults, "false" and empty strings, are what Page_Load and UpdateSelection
			// treat as no Ctrl key and no click.
			this.Page.RegisterHiddenField(this.ClientID+"_bCtrl","false");
			this.Page.RegisterHiddenField(this.ClientID+"_iMouseClickedRowIndex","");
			this.Page.RegisterHiddenField(this.ClientID+"_iMouseClickedColumnIndex","");
			this.Page.RegisterHiddenField(this.ClientID+"_iMouseDblClickedRowIndex","");
			this.Page.RegisterHiddenField(this.ClientID+"_iMouseDblClickedColumnIndex","");
		}

		/// <summary>
		/// Both handlers receive the row first and then the column, as parsed from the posted
		/// hidden fields.
		/// </summary>
		public delegate void delegateSelectedIndexChangedEventHandler(int iMouseClickedRowIndex,int iMouseClickedColumnIndex);
		public delegate void delegateDblClickEventHandler(int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex);
	}
}
