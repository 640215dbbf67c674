/*
 * Shows the detail form of one type in the main frame and collects input for adding, editing and
 * deleting. The type comes from the srtypeID and srtypeName query values in the tree's links; the
 * form starts read-only, and Session["Event"] decides which fields open up. Saving only checks the
 * input, stores it in Session NodeID, NodeText and srflag, and submits the left frame, where the
 * database is changed. Name1, ID1 and flag1 keep the entered values so a failed save can refill
 * the form.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	/// <summary>
	/// srtype_main 的摘要说明。
	/// </summary>
	public class srtype_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeID;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.DropDownList ddlParentSort;
		protected System.Web.UI.WebControls.CheckBox cbxSrFlag;
		//提供数据库连接
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//定义一个二维数组
		protected int[][] arrEncodeRule;
		protected System.Web.UI.WebControls.Label lbEncodeRule;
		/// <summary>
		/// Holds the 收发标志 value read for the selected type.
		/// </summary>
		protected bool bTemp=false;
		//得到编码规则
		private void GetEncodeRule_FLBH()
		{
			// Same table layout as in the left frame: row i holds level i's segment length and the
			// cumulative code length, and row 0 is zeros; rule "223" gives
			// {0,0},{2,2},{2,4},{3,7}.
			string strEncodeRule="";
			int i;
			System.Data.SqlClient.SqlCommand strSqlHand=new System.Data.SqlClient.SqlCommand();
			strSqlHand.Connection=sqlConnection1;
			strSqlHand.CommandText="Select 设置值 From 系统数据_参数规则 Where 参数编号=122";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader readerHand=strSqlHand.ExecuteReader();
			if(readerHand.Read())
			{
				strEncodeRule=readerHand[0].ToString();
			}
			//根据文件中编码规则来初始化数组
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for (i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (i=1;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=strEncodeRule[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}		
			readerHand.Close();
			sqlConnection1.Close();
		}
		//页面加载事件
		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"] == null || Session["uid"].ToString() == "") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//用户输入文本框　不可用
			txtTypeID.Enabled=false;
			// Every request starts read-only with the add controls hidden; the event cases below
			// open only what they need.
			txtTypeName.Enabled=false;
			cbxSrFlag.Enabled=false;
			//下拉列表框　不可用
			ddlParentSort.Visible=false;
			Label3.Visible=false;
			//对应下拉列表框的label　　不可用
			Label4.Visible=false;//分类

			Label5.Visible=false;//收发类型

			//k数据库连接对象
			System.Data.SqlClient.SqlCommand sqlCom = new System.Data.SqlClient.SqlCommand();
			sqlCom.Connection=sqlConnection1;

			//查询编码规则并写入「编码规则：xx-xx」
			GetEncodeRule_FLBH();
			System.Data.SqlClient.SqlDataReader sqlRead;
		
			// Shows one star per code character, level by level, and row 0 adds only the
			// separator, so rule "223" reads "  **  **  ***  ". Appending to the null start value
			// works as it would on an empty string.
			string strShuffix=null;
			for(int i=0;i<arrEncodeRule.Length;i++)
			{
				for(int j=1;j<=arrEncodeRule[i][0];j++)
				{
					strShuffix+="*";
				}
				strShuffix+="  ";
			}
			lbEncodeRule.Text=string.Format("编码规则：{0} ",
				strShuffix);

			// On the first request for a selected type, the stored flag is read by code, while the
			// code and name come from the query string. ClickTree is set before the top frame is
			// submitted.
			if(!IsPostBack && Request.QueryString["srtypeID"]!=null)
			{
				this.sqlConnection1.Open();
			    sqlCom.CommandText=" select  收发标志  from  仓储库存_收发类型 where 类型编号=@TypeID";
				sqlCom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID",Request.QueryString["srtypeID"]));
				sqlRead=sqlCom.ExecuteReader();
				if(sqlRead.Read())
				{
					bTemp=sqlRead.GetBoolean(0);
				}
				sqlRead.Close();
				this.sqlConnection1.Close();

   
				 txtTypeID.Text=Request.QueryString["srtypeID"];
				 txtTypeName.Text=Request.QueryString["srtypeName"];
				 if(bTemp)
				 {
					 cbxSrFlag.Checked=true;
				 }
				 else
					 cbxSrFlag.Checked=false;
					 
					 
	
				Session.Add("ClickTree","true");
				//刷新菜单
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
			}
			
			if(Session["Event"]!=null)
			{
				string Type=Session["Event"].ToString();
				switch(Type)
				{
					#region 增加菜单
					

					// Addsrtype opens the whole form empty, then restores the values kept from a
					// failed save when any of the refill flags is set.
					case "Addsrtype":
					{	//文本框　可用
						ddlParentSort.Visible=true;
						Label3.Visible=true;//分类

						Label4.Visible=true;//分类

						Label5.Visible=true;//收发类型


						txtTypeID.Enabled=true;
						txtTypeName.Enabled=true;
						cbxSrFlag.Enabled=true;
						//初始化赋空为了显示测量单位保存点的单位数据
						txtTypeID.Text="";
						txtTypeName.Text="";
						ddlParentSort.Items.Clear();
						ddlParentSort.Items.Add("请您选择分类");
						// Name1, ID1 and flag1 are written by the SaveNode case below before
						// validation, and the left frame's SaveNode clears them and the flags
						// after a successful insert.
						if(Session["Name1"]!=null||Session["node11"]!=null||Session["node22"]!=null ||Session["node33"]!=null)
						{
							txtTypeName.Text=Session["Name1"].ToString();
							txtTypeID.Text=Session["ID1"].ToString();
							cbxSrFlag.Checked=	bool.Parse(Session["flag1"].ToString());
						}
						//得到编码规则
						GetEncodeRule_FLBH();
						//根据不同情况将增加「添加同级分类」「添加下级分类」添加到列表框
						if(Request.QueryString["srtypeID"].ToString()== @""""" " ) //点编码为空时，此时为「添加根目录」
						{
							ddlParentSort.Visible=true;
							ddlParentSort.Items.Add("添加下级分类");
							Label3.Visible=true;
						}
						else if (Request.QueryString["srtypeID"].ToString().Length==arrEncodeRule[arrEncodeRule.Length-1][1])
						{
							ddlParentSort.Items.Add("添加同级分类");
						}
						else//剩下的情界为「即有上级又有下级」
						{
							ddlParentSort.Items.Add("添加同级分类");
							ddlParentSort.Items.Add("添加下级分类");
						}
						Session.Remove("Event");//删除「新增事件」变量
						return;
					}
					#endregion

					#region 保存菜单

					// Keeps the entered values first so the add form can be refilled if a check
					// here or the insert fails.
					case "SaveNode":
					{	Session.Add("Name1",txtTypeName.Text.ToString());
						Session.Add("ID1",txtTypeID.Text.ToString());
						Session.Add("flag1",cbxSrFlag.Checked);
						//保存编码
						string strTypeID=txtTypeID.Text.ToString().Trim();
						int i;
						if(txtTypeID.Text.Trim()=="")
						{
							JSUtil.Alert(this,"类型编号不能为空！");
							Session.Remove("Event");//删除事件变量
							Session.Add("SaveError","yes");
							//刷新菜单
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
							return;
						}
						// Each character must be a digit or an ASCII letter; a character is
						// rejected only when it is outside all three ranges. This also keeps LIKE
						// wildcard characters out of the codes used in the left frame's child
						// search.
						for (i=0;i<strTypeID.Length;i++)
						{
							if(strTypeID[i]>'z' || strTypeID[i]<'a')
							{
								if(strTypeID[i]>'9' || strTypeID[i]<'0')
								{
									if(strTypeID[i]>'Z' || strTypeID[i]<'A')
									{
										JSUtil.Alert(this,"输入的类型编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
										Session.Remove("Event");//删除事件变量
										Session.Add("SaveError","yes");
										//刷新菜单
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
										return;
									}
								}
							}
						}
						//判断名称是否有效
						//名称不能为空
						if(txtTypeName.Text.Trim()=="")
						{
							JSUtil.Alert(this,"类型名称不能为空！");
							Session.Remove("Event");//删除事件变量
							// An empty name is flagged as EditSaveError during an edit and as
							// SaveError otherwise.
							if(Session["IsEdit"]!=null)
							{
								Session.Add("EditSaveError","yes");
							}
							else
							{
								Session.Add("SaveError","yes");
							}
							//刷新菜单
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].srtype_top");
							return;
						}
						//向Session写入新结点信息;
						Session.Add("NodeText",this.txtTypeName.Text.Trim());
						// The trimmed values reach the left frame through Session, and Event stays
						// set so that frame performs the save and then clears it.
						Session.Add("NodeID",this.txtTypeID.Text.Trim());				
						Session.Add("srflag",this.cbxSrFlag.Checked);

						//刷新目录树
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].srtype_left");

						ddlParentSort.Visible=false;
						Label3.Visible=false;
						ddlParentSort.Items.Clear();
						return ;

					}
					#endregion

					#region 编辑菜单
					// Only the name and flag open for editing; the code stays disabled because the
					// left frame's EditNode finds the row and the node by it. IsEdit makes the
					// next save an update instead of an insert.
					case "Editsrtype":
						//文本框全部可用
						txtTypeName.Enabled=true;
						Label5.Visible=true;
						cbxSrFlag.Enabled=true;

						
						Session.Add("IsEdit","yes");//保存点　不让写到数据库
						Session.Remove("Event");//删除事件变量
						return;
					#endregion

					#region 删除菜单
					// Passes the selected code as NodeID and leaves Event set; the left frame
					// checks for children, deletes and clears Event.
					case "Delete":
						Session.Add("NodeID",Request.QueryString["srtypeID"].ToString());

						txtTypeID.Enabled=false;
						txtTypeName.Enabled=false;
						txtTypeID.Text="";
						txtTypeName.Text="";
						ddlParentSort.Visible=false;
						Label3.Visible=false;
						//刷新目录树
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].srtype_left");
						break;
					#endregion
				}
			}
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
			this.ddlParentSort.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// Prefills the code for the chosen add mode. For a sibling, the code is cut to its
		/// parent's length: under rule "223", code "0102" is level 2, so the field becomes "01".
		/// For a child, the whole code is kept as the prefix to extend.
		/// </summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlParentSort.SelectedItem.Text=="添加同级分类")
			{
				GetEncodeRule_FLBH();
				int lenLevel=0;
				for (int i=1;i<arrEncodeRule.Length;i++)
				{
					if(Request.QueryString["srtypeID"].ToString().Length==arrEncodeRule[i][1])
					{
						lenLevel=i;
						break;
					}
				}
				// The sibling prefix is the parent's code length, taken from row lenLevel-1. If
				// the code's length fits no level, lenLevel stays 0 and the field starts empty.
				this.txtTypeID.Text=Request.QueryString["srtypeID"].ToString().Substring(0,lenLevel>0 ? arrEncodeRule[lenLevel-1][1] : 0);
			}
			if(ddlParentSort.SelectedItem.Text=="添加下级分类")			
			{
				this.txtTypeID.Text=Request.QueryString["srtypeID"].ToString();
			}
			// In either mode the name is cleared and the fields are opened for typing.
			this.txtTypeName.Text="";
			this.txtTypeID.Enabled=true;
			this.txtTypeName.Enabled=true;
			this.cbxSrFlag.Enabled=true;
			this.ddlParentSort.Visible=true;
			this.Label3.Visible=true;
		}
	}
}
