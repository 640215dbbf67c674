/*
 * Runs the query criteria frame: a material range and a process-type box whose values arrive
 * through Session from picker dialogs and are passed on through Session to the main frame. Values
 * picked for the range boxes come in as Session["OKOK"], with the query string clickedid naming
 * the target box. A Query command validates the type text, stores the range and the types, then
 * submits the form in frame_main.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_middle 的摘要说明。
	/// </summary>
	public class techquery_middle : Page
	{
		#region 定义控件对象
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtFrom;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtTo;
        
		protected System.Web.UI.WebControls.TextBox GXFL;
		protected System.Web.UI.WebControls.TextBox txtGXFL;
		protected System.Web.UI.WebControls.Label Label3;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//客户端交互处理

			//获取回传值所对应的客户端对象，为其赋值
			//只需获取回传值，Session中的值将由下层frame自己获取
			//如果获取的回传值，则表示从客户端传送回来的
			if (Session["OKOK"]!=null && Request.QueryString["clickedid"] != null)
			{
				if (Request.QueryString["clickedid"] == "txtFrom")
				{
					txtFrom.Text = Session["OKOK"].ToString();
				}
				else if (Request.QueryString["clickedid"] == "txtTo")
				{
					txtTo.Text = Session["OKOK"].ToString();
				}

				// Cleared after use so the same pick is not applied again on the next load.
				Session["OKOK"]=null;
			}


			//获取回传值所对应的客户端对象，为其赋值
			if (Session["OKOKGXFL"]!=null )
			{
				txtGXFL.ReadOnly =false;
				txtGXFL.Text=Session["OKOKGXFL"].ToString();
				txtGXFL.ToolTip=Session["OKOKGXFL"].ToString();

				Session["OKOKGXFL"]=null;

				txtGXFL.ReadOnly =true;
				// Returning here skips Query handling for this request, since a freshly picked
				// type list was just displayed.
				return;
			}
		
			//查询处理
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Query" : //查询
                    {
						//点击新选项之后，可以清除之前赋的值

						Session["OKOKGXFL"]=null;

						// Any one of the four labels appearing anywhere passes, so text such as
						// "M-制造,xyz" is accepted.
						if(txtGXFL.Text.ToString().Trim().IndexOf("S-准备")==-1
							&& txtGXFL.Text.ToString().Trim().IndexOf("P-计划")==-1
							&& txtGXFL.Text.ToString().Trim().IndexOf("M-制造")==-1
							&& txtGXFL.Text.ToString().Trim().IndexOf("全部")==-1)
						{
							JSUtil.Alert(this,"工序分类输入有误");

							Session["Event"]=null;
							return;

						}

						//先把值存入session
						Session.Add("FromMateriel",txtFrom.Text.ToString());
						Session.Add("ToMateriel",txtTo.Text.ToString());

						Session.Add("OKOKGXFL",txtGXFL.Text.ToString());

						// "全部" is stored as all three types, so the main frame's first-character
						// parsing yields S, P and M.
						if(txtGXFL.Text.ToString().Trim()=="全部")
						{
							Session["OKOKGXFL"]="S-准备,P-计划,M-制造";
						}

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techquery_main");
						
						break;
                    }
				}
			}
		}//Page_Load

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
			this.Init += new System.EventHandler(this.techquery_middle_Init);
		}
		#endregion

		//窗体初始化
		private void techquery_middle_Init(object sender, System.EventArgs e)
		{			
			txtFrom.Attributes.Add("OnDblClick","txtFromDblClick()");
			txtTo.Attributes.Add("OnDblClick","txtToDblClick()");
			txtGXFL.Attributes.Add("OnDblClick","txtGXFLDblClick()");

			if (!IsPostBack ) 
			{
				// On the first request the type box defaults to "全部".
				txtGXFL.Text ="全部";
			}
		}
        
	}
}
