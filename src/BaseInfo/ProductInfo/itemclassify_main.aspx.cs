/*
 * Serves a classification-tree editor frame whose action on each load is chosen by the session
 * value "Event". It reads a code rule from parameter row '116', where each digit is the length of
 * one level's segment, and builds cumulative level lengths in arrEncodeRule. Page_Load shows that
 * rule as a star pattern, then runs the branch for AddClass, Delete, EditClass or AddtionNode. The
 * dropdown handler prefills the code prefix and may store the parent length in "CDitem", which the
 * next AddtionNode load checks. Results go to other frames through session keys such as NodeID,
 * NodeText, IsEdit and KSJL, followed by JSUtil.SubmitForm calls.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// itemclassifymain 的摘要说明。
	/// </summary>
	public class itemclassify_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtClassifyID;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox txtClassifyName;
		protected System.Web.UI.WebControls.Label Label4;

		/// <summary>
		/// Each connection is opened and closed inside one step, so GetEncodeRule_FLBH can run
		/// twice in one load; opening an already open SqlConnection throws.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Row i holds {segment length, total length through level i}, and row 0 is {0,0}; for rule
		/// "224" the rows are {0,0},{2,2},{2,4},{4,8}.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected System.Web.UI.WebControls.Label LabTip;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// Keeps its previous value when parameter row '116' returns nothing, so on a fresh page
		/// the array then has only row 0.
		/// </summary>
		protected string szEncodeRule="";protected System.Web.UI.WebControls.Label Label8;

		private void GetEncodeRule_FLBH()		//读取编码规则
		{
            int i;

			System.Data.SqlClient.SqlCommand sqlCom1 = new System.Data.SqlClient.SqlCommand();
			sqlCom1.Connection = this.sqlConnection1;
			sqlCom1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='116')";
			
			this.sqlConnection1.Open();

			SqlDataReader TheReader = sqlCom1.ExecuteReader();
			
			if (TheReader.Read())
			{
				szEncodeRule = TheReader[0].ToString();
			}

			// One extra row gives a zero base, so the cumulative sum below can read row i-1
			// without a special case for the first level.
			this.arrEncodeRule = new int[this.szEncodeRule.Length + 1][];
			for (i = 0; i < this.szEncodeRule.Length + 1; i++)
			{
				this.arrEncodeRule[i] = new int[2];
			}

			this.arrEncodeRule[0][0] = 0;
			this.arrEncodeRule[0][1] = 0;

			for (i = 1; i < this.szEncodeRule.Length + 1; i++)
			{
				// Each character is taken as one decimal digit, so one segment is at most 9
				// characters long.
				this.arrEncodeRule[i][0] = this.szEncodeRule[i - 1] - '0';
				this.arrEncodeRule[i][1] = this.arrEncodeRule[i - 1][1] + this.arrEncodeRule[i][0];
			}

			TheReader.Close();
			this.sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Controls start hidden and disabled on every load; the event branches below turn on
			// only what their action needs.
			DropDownList1.Visible = false;
			Label3.Visible = false;
			


			this.txtClassifyID.Enabled = false;
			this.txtClassifyName.Enabled = false;

			if (Session["IsQuit"] != null)
			{
				Session.Remove("IsQuit");
				this.LabTip.Visible = false;
			}
			// For rule "224" this builds "**  **  ****  ", one star per code character and two
			// spaces between levels.
			this.GetEncodeRule_FLBH();
			string szRule = "";
			for (int i = 0; i < szEncodeRule.Length; i++)
			{
                for (int j = 0; j < szEncodeRule[i] - '0'; j++)
				{
					szRule += "*";
				}
                szRule += "  ";
			}
			this.Label5.Text=szRule;

			if (!IsPostBack)
			{
				// ClassID is the selected node's code; an empty value stands for the root, as the
				// Delete branch shows.
				if (Request.QueryString["ClassID"] != null)
				{
					this.txtClassifyID.Text = Request.QueryString["ClassID"];
					this.txtClassifyName.Text = Request.QueryString["ClassName"];
						
					Session.Add("ClickNode","true");
					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
				}
				Session.Add("IsEdit","no");
			}
			else
			{
				// Session.Add replaces any existing key, so this clears the click flag on every
				// postback.
				Session.Add("ClickNode",null);
			}

			// Most branches remove "Event" once handled, so a later load does not repeat the
			// action.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "AddClass":
						// 判断是添加下级 还是同级
						//如果点击节点是根节点 增加下级
						Label3.Visible = true;
						DropDownList1.Visible = true;
						this.DropDownList1.Items.Clear();
						DropDownList1.Items.Add("请您选择分类");
						GetEncodeRule_FLBH();//读取编码规则
						if (Request.QueryString["ClassID"] != null)
						{
							// The root can only get children, so only the child option is offered.
							if (Request.QueryString["ClassID"].ToString() == "")
							{
							
							
								DropDownList1.Visible = true;
								DropDownList1.Items.Add("添加下级分类");
						
								Label3.Visible = true;
							}
							//判断是否到最底层 到达底层只能改名
							else if (Request.QueryString["ClassID"].ToString().Length == arrEncodeRule[arrEncodeRule.Length - 1][1])
							{
								DropDownList1.Items.Add("添加同级分类");
								
							
							}
							else
							{
								DropDownList1.Items.Add("添加同级分类");
								DropDownList1.Items.Add("添加下级分类");
							}			
						}
						
						//清除Session
						Session.Remove("Event");
						break;

					case "Delete":

						if (Request.QueryString["ClassID"].ToString() == "")
						{
							JSUtil.Alert(this,"系统不能删除根结点！！");
							Session["Event"] = null;
							return;
						}
						
						// Scans every item row; any exact match on the category code blocks the
						// delete.
						bool flag=false;
						System.Data.SqlClient.SqlCommand sqlCom2=new SqlCommand();
						sqlCom2.Connection=this.sqlConnection2;
						sqlCom2.CommandText="Select 物料分类  from  物料档案_基本档案";
						this.sqlConnection2.Open();
						SqlDataReader TheReader=sqlCom2.ExecuteReader();
						while (TheReader.Read())
						{
							
							if (TheReader[0].ToString() == Request.QueryString["ClassID"].ToString())
							{
								flag=true;
							}
						}
						TheReader.Close();
						this.sqlConnection2.Close();
						if (flag)
						{
							JSUtil.Alert(this, "系统不能删除此物料分类，因此物料分类的“分类编号”在“物料档案_基本档案”表的“物料分类”\n字段中正被使用。若要删除则请先删除或修改“物料档案_基本档案”表的“物料分类”的相应字段。");
							Session["Event"] = null;
							return;
						}
						
					
						// NodeID is left in session for the left frame, whose form is submitted
						// next.
						Session.Add("NodeID", Request.QueryString["ClassID"].ToString());
						this.txtClassifyID.Enabled = false;
						this.txtClassifyName.Enabled = false;
						this.txtClassifyID.Text = "";
						this.txtClassifyName.Text = "";
						this.DropDownList1.Visible = false;
						Label3.Visible = false;
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].itemclassify_left");
						
						break;

						


						
					case "EditClass":
						
						// 只能编辑分类名称
						this.txtClassifyID.Enabled = false;
						this.txtClassifyName.Enabled = true;
						
						this.LabTip.Visible = true;
						LabTip.Text = "若要快速建立，请单击工具栏中的“快速建立”按钮。";	
						// KSJL holds the current code, and EditKSJL holds the class's stored
						// default value, or null when no row matches.
						Session.Add("KSJL", this.txtClassifyID.Text.Trim());
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
						
						//读取快速建立的信息
						SqlCommand cmdc=new SqlCommand();
						cmdc.CommandText="Select  缺省值  from 物料档案_物料分类 where 分类编号=@ClassID";
						cmdc.Parameters.Add(new SqlParameter("@ClassID", Request.QueryString["ClassID"].ToString().Trim()));
						cmdc.Connection=this.sqlConnection1;
						this.sqlConnection1.Open();
						SqlDataReader dr=cmdc.ExecuteReader();
						
						if (dr.Read())
						{
							Session.Add("EditKSJL", dr[0].ToString().Trim());
						}
						else
						{
							Session["EditKSJL"] = null;
						}
					 

						dr.Close();
						this.sqlConnection1.Close();
						
						this.DropDownList1.Visible = false;
						Label3.Visible = false;
						// IsEdit "YES" makes an empty name in AddtionNode reset to edit mode
						// instead of add mode.
						Session["IsEdit"]="YES";
						Session.Remove("Event");
						//结束读取
						break;
						
						
					// Validates the entered code and name. Each failure shows an alert, sets Event
					// to a reset value, submits the top frame and returns before NodeID or
					// NodeText is set.
					case "AddtionNode":


						
						//添加保存
						string szNodeId;
						szNodeId=this.txtClassifyID.Text.ToString().Trim();
						this.txtClassifyID.Text=szNodeId;
						if (this.txtClassifyID.Text=="")
						{
							JSUtil.Alert(this,"分类编号不能为空！");
							Session.Remove("Event");
							Session.Add("Event","ResetAdd");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
							return;
						}
						if (Session["CDitem"]!= null)
						{
							// CDitem holds the parent code's length after "add child" was chosen,
							// so a child code must be longer. With parent "01", "01" is rejected
							// and "0105" passes. The check is skipped at the root.
							if (this.txtClassifyID.Text.ToString().Trim().Length<=int.Parse(Session["CDitem"].ToString())&&Request.QueryString["ClassID"].ToString()!="")
							//比较这个字符串的长度是否小于父物料的 或 物料分类编号输入有误
							{
								Session.Remove("CDitem");
								Session.Remove("Event");
								JSUtil.Alert(this,"输入的分类编号类型有误！！请按编码规则输入。");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
								return;
							}
						}
						else
						{
							// Without CDitem, as for a sibling, the code must be exactly as long
							// as the selected node's code. With "0102" selected, "0103" passes and
							// "01030" fails.
							if (this.txtClassifyID.Text.ToString().Trim().Length!=Request.QueryString["ClassID"].ToString().Length&&Request.QueryString["ClassID"].ToString() !="")
								//比较这个字符串的长度是否小于父物料的 或 物料分类编号输入有误
							{
								Session.Remove("CDitem");
								Session.Remove("Event");
								JSUtil.Alert(this,"输入的分类编号类型有误！！请按编码规则输入。");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
								return;
							}
						}

						//判断分类编号输入的类型是否正确
						for (int i=0;i<szNodeId.Length;i++)
						{
							if (szNodeId[i]>='0'&&szNodeId[i]<='9')
							{
							}
								
							else
							{
								if (szNodeId[i]>='a'&&szNodeId[i]<='z')
								{
								}
									
								else
								{
									if (szNodeId[i]>='A'&&szNodeId[i]<='Z')
									{
									}
									else
									{
										JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
										Session.Remove("Event");
										Session.Add("Event","ResetAdd");
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
										return;
									}	
								}
							}
						}

						if (this.txtClassifyName.Text=="")
						{
							JSUtil.Alert(this,"分类名称不能为空！");
							if (Session["IsEdit"].ToString()!="YES")
							{
								Session.Remove("Event");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
							}
							else
							{
								Session.Remove("Event");
								Session.Add("Event","ResetEdit");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itemclassify_top");
							}
							return;
						}
					
						// Both values are left in session for the left frame's submitted form.
						Session.Add("NodeText", this.txtClassifyName.Text);
						Session.Add("NodeID", this.txtClassifyID.Text);
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].itemclassify_left");
						this.LabTip.Visible = false;
						Label3.Visible =false;
						DropDownList1.Visible =false;
						this.DropDownList1.Items.Clear();
						break;
						
				}
			}

			//点查询回退
			if (Session["Query"] != null)
			{
				this.LabTip.Visible =false;
				Session.Remove("Query");
			}
		}

		#region Web Form 设计器生成的代码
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
			this.txtClassifyID.PreRender += new System.EventHandler(this.txtClassifyID_PreRender);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Prepares the code box for the chosen add mode; it needs ClassID in the query string.
		/// </summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			//分类添加下拉列表选择
            if(this.DropDownList1.SelectedItem.Text == "添加同级分类")
            {
                // 清除分类规则长度值
                Session.Remove("CDitem");
                // Removing CDitem makes the next AddtionNode apply the equal-length sibling check.
                GetEncodeRule_FLBH();//读取编码规则
                //确定同级分类名称长度
                int j=0;
                // Finds level j whose total length equals the selected code's length. With rule
                // "224" and "0102", j is 2.
                for(int i=1;i<arrEncodeRule.Length;i++)
                {
                    if(Request.QueryString["ClassID"].ToString().Length == arrEncodeRule[i][1])
                    {
                        j=i;//存储该编码长度在分类编码规则里的位置 备下面计算前面部分用
                        break;
                    }
                }
                // Keeps the parent's prefix, which is the total length through level j-1: "0102"
                // gives "01". If no level matches, j stays 0 and the box is cleared.
                this.txtClassifyID.Text = Request.QueryString["ClassID"].ToString().Substring(0, j > 0 ? arrEncodeRule[j-1][1] : 0);	
            }
            //点击添加下级分类 
            if (this.DropDownList1.SelectedItem.Text == "添加下级分类")
            {

                this.txtClassifyID.Text = Request.QueryString["ClassID"].ToString();
                // The trimmed parent length goes to CDitem, which the next AddtionNode compares
                // with the new code's length.
                int CD = Request.QueryString["ClassID"].ToString().Trim().Length;
                Session.Add("CDitem",CD);
                //不输入下级分类 传入下级分类的长度


            }
			// Both boxes open for entry and the dropdown stays visible, since Page_Load hid them
			// again on this postback.
			this.txtClassifyName.Text = "";
			this.txtClassifyID.Enabled = true;
			this.txtClassifyName.Enabled = true;
			Label3.Visible = true;
			DropDownList1.Visible =true;

		}

		private void txtClassifyID_PreRender(object sender, System.EventArgs e)
		{
		}
	}
}
