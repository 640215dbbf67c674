/*
 * Shows and edits one equipment category in the main frame, and the current category arrives in
 * the EquipID and EquipName query values. Session["Event"] selects the mode: offering sibling or
 * child creation, checking and inserting a new code, renaming, deleting or leaving edit mode. A
 * new code has to contain only ASCII letters and digits. Its length must equal one of the rule's
 * cumulative lengths, and every ancestor prefix must already exist. Once a save is accepted or a
 * delete is requested, the code and name are put in the session and the left frame's form is
 * submitted so the tree page can apply the change.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipclassify_main 的摘要说明。
	/// </summary>
	public class equipclassify_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.HtmlControls.HtmlInputText Text1;
		/// <summary>
		/// Same layout as in the tree page: row n holds level n's width and the cumulative code
		/// length up to n.
		/// </summary>
		protected  int[][] arrEncodeRule;
		private void GetEncodeRule_FLBH()
		{
			string str="";
			int i;
			SqlCommand command1=new SqlCommand();
			command1.Connection=sqlConnection1;
			command1.CommandText ="Select 设置值 From 系统数据_参数规则 Where (参数编号=232) ";
			sqlConnection1.Open();
			SqlDataReader sdr=command1.ExecuteReader();
			if(sdr.Read())
			{
				str=sdr[0].ToString();
			}
			arrEncodeRule=new int[str.Length+1][];
			for(i=0;i<str.Length+1;i++)
			{
				 arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<str.Length+1;i++)
			{
				// A digit character minus 48 gives its value, and column 1 keeps the running
				// total.
				arrEncodeRule[i][0]=Convert.ToInt32(str[i-1])-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			sdr.Close();
			sqlConnection1.Close();

		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                 GetEncodeRule_FLBH();
				string abc="编码规则： ";
                // Draws one asterisk per character of each level, so rule "224" shows "** ** ****"
                // after the label text.
                for(int i=1;i<arrEncodeRule.Length;i++)
				{
					for(int j=0;j<arrEncodeRule[i][0];j++)
					{
						abc+="*";
					}
					abc+=" ";
				}
				Label6.Text=abc;

				TextBox1.Enabled=false;
				TextBox2.Enabled=false;
				DropDownList1.Visible=false;
				Label3.Visible=false;
				Label4.Visible=false;
				Label5.Visible=false;
				// "no" means a save will insert a new row, and the edit mode switches it to "yes".
				Session.Add("IsEdit","no");

				if(Request.QueryString["EquipID"] != null)
				{
					TextBox1.Text =Request.QueryString["EquipID"];
					TextBox2.Text = Request.QueryString["EquipName"];
					// An empty EquipID comes from the root node, so the top frame is told it was a
					// root click and nothing more is loaded.
					if(Request.QueryString["EquipID"].ToString()=="")
					{
						Session.Add("ClickTree","rootclick");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].equipclassify_top");
						return;
					}
					Session.Add("ClickTree","true");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].equipclassify_top");
				}
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddEquip":	//添加生产设备
						DropDownList1.Visible=true;
						Label3.Visible=true;
						Label4.Visible=true;
						Label5.Visible=true;
						TextBox1.Text="";
						TextBox2.Text="";
						DropDownList1.Items.Clear();
						DropDownList1.Items.Add("请您选择分类");
						Session["IsEdit"]="no";
						GetEncodeRule_FLBH();
						// The root only allows a child, a code at full length (the last cumulative
						// value) only allows a sibling, and any other code allows both.
						if(Request.QueryString["EquipID"].ToString()=="")
						{
							DropDownList1.Visible=true;
							DropDownList1.Items.Add("添加下级分类");
							Label3.Visible=true;
						}
						else if(Request.QueryString["EquipID"].ToString().Length==arrEncodeRule[arrEncodeRule.Length-1][1])
						{
							DropDownList1.Items.Add("添加同级分类");
						}
						else
						{
							DropDownList1.Items.Add("添加同级分类");
							DropDownList1.Items.Add("添加下级分类");
						}
						Session.Remove("Event");
						break;
					case "SaveNode":
						if(Session["IsEdit"].ToString()=="no")
						{
							//验证
							//设备编号
							string abc=TextBox1.Text.ToString().Trim();
							TextBox1.Text =abc;
							if(TextBox1.Text=="")
							{
								JSUtil.Alert(this,"分类编号不能为空！");
								Session.Remove("Event");
								break;
							}
							else
							{
								// Rejects any character outside a-z, 0-9 and A-Z, so "01-A" fails
								// on the hyphen.
								for(int i=0;i<abc.Length;i++)
								{
									if(abc[i]>'z' || abc[i]<'a')
									{
										if(abc[i]>'9' || abc[i]<'0')
										{
											if(abc[i]>'Z' || abc[i]<'A')
											{
												JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
												Session.Remove("Event");
												return;
											}
										}
									}
								}
							}
					        //设备名称
							if(TextBox2.Text=="")
							{
								JSUtil.Alert(this,"分类名称不能为空！");
								Session.Remove("Event");
								break;
							}
							//编码规则验证
							GetEncodeRule_FLBH();
							int nodelength=0;
							int level;
							// Finds the level whose cumulative length equals the code length; with
							// rule "224", "0102" gives level 2 and "010" gives none.
							for( level=1;level<arrEncodeRule.Length;level++)
							{
								if(TextBox1.Text.ToString().Length==arrEncodeRule[level][1])
								{
									nodelength=level;
									break;
								}
							}
							// A code length that matches no level leaves nodelength at 0, and the
							// alert lists the rule digits such as "224".
							if(nodelength==0)//所输入的分类编号不符合规则!
							{
								string rule="";
								for(int j=1;j<arrEncodeRule.Length;j++)
								{
									rule+=arrEncodeRule[j][0].ToString();
								}
								string strInfo=String.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",rule);
								string script="<script language=javascript>\n";
								script+="\twindow.alert(\""+strInfo+"\")\n";
								script+="</script>";
								// The key is the current time plus the first index not yet
								// registered in this request, so two alerts in one request do not
								// overwrite each other.
								string keyBase=DateTime.Now.ToString();
								int keyIndex=0;
								for(;keyIndex<10000;keyIndex++)
								{
									if(!IsClientScriptBlockRegistered(keyBase+keyIndex.ToString()))
									{
										break;
									}
								}
								RegisterClientScriptBlock(keyBase+keyIndex.ToString(),script);
								break;
							}
							//用于判断其父结点是否存在
							SqlCommand cmdTest=new SqlCommand();
							cmdTest.Connection=sqlConnection1;
							sqlConnection1.Open();
							int thedepth=1;//当前的深度，从1开始
							// Checks each ancestor prefix from nearest to top; with rule "224",
							// "01020304" at level 3 checks "0102" and then "01", and level 1 codes
							// skip the loop.
							while(nodelength>1 && nodelength-thedepth>0)
                            {
								bool IsExists=false;
								cmdTest.CommandText="select 自动编号 from 工艺路线_设备分类 where 分类编号=@ParentID";
								cmdTest.Parameters.Clear();
								cmdTest.Parameters.Add(new SqlParameter("@ParentID",TextBox1.Text.ToString().Substring(0,arrEncodeRule[nodelength-thedepth][1])));
								SqlDataReader drTest=cmdTest.ExecuteReader();
								if(drTest.Read())
								{
									IsExists=true;
								}
								drTest.Close();
								if(IsExists!=true)
								{
									JSUtil.Alert(this,String.Format("您所填写的分类编号的父结点ID({0})不存在!",TextBox1.Text.ToString().Substring(0,arrEncodeRule[nodelength-thedepth][1])));
									sqlConnection1.Close();
									return;
								}
								thedepth++;
							}
							//插入
							SqlCommand cmdInsert=new SqlCommand();

							cmdInsert.Connection =sqlConnection1;

							// The level found above is stored and the leaf flag starts at 0; the
							// tree page recomputes the flags after it adds the node.
							cmdInsert.CommandText ="insert into 工艺路线_设备分类(分类编号,分类名称,分类级次,末级标志) values (@ID,@Name,@Level,0)";
							cmdInsert.Parameters.Add(new SqlParameter("@ID",TextBox1.Text.ToString()));
							cmdInsert.Parameters.Add(new SqlParameter("@Name",TextBox2.Text.ToString()));
							cmdInsert.Parameters.Add(new SqlParameter("@Level",nodelength));
				 
							try
							{
								cmdInsert.ExecuteNonQuery();
								DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,367,null,"设备分类增加成功!");
							}
							catch
							{
								// Any failure of the insert is reported as an existing code, and
								// the session hand-off below is skipped.
								JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!");
								sqlConnection1.Close();
								break;
							}
							sqlConnection1.Close();
						}
                        else
						{
							// In edit mode the code is fixed, so only the new name is checked
							// before it is handed off.
							if(TextBox2.Text=="")
							{
								JSUtil.Alert(this,"分类名称不能为空！");
								Session.Remove("Event");
								break;
							}
						}
						// The tree page reads these two keys to add or rename its node, then
						// removes them.
						Session.Add("NodeText",TextBox2.Text);
						Session.Add("NodeID",TextBox1.Text);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].equipclassify_left");
						DropDownList1.Visible=false;
						Label3.Visible=false;
						TextBox1.Enabled=false;
						TextBox2.Enabled=false;
						DropDownList1.Items.Clear();
						break;
                    case "EditEquip":	//修改生产设备
						// Only the name can be edited, and IsEdit "yes" makes the next save a
						// rename instead of an insert.
						TextBox1.Enabled=false;
						TextBox2.Enabled=true;
						TextBox2.Text =Request.QueryString["EquipName"].ToString();
						DropDownList1.Visible=false;
						Label3.Visible=false;
						Label4.Visible=false;
						Label5.Visible=true;
						Session["IsEdit"]="yes";
						Session.Remove("Event");
						break;
					case "Delete":
						// The tree page reads NodeID, checks for sub-categories and references,
						// and then deletes.
						Session.Add("NodeID",Request.QueryString["EquipID"].ToString());
						TextBox1.Enabled=false;
						TextBox2.Enabled=false;
						TextBox1.Text ="";
						TextBox2.Text ="";
						DropDownList1.Visible=false;
						Label3.Visible=false;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].equipclassify_left");
						break;
					case "bar2exit":
						// Leaves edit mode and shows the current category's values again from the
						// query string.
						TextBox1.Enabled=false;
						TextBox2.Enabled=false;
						DropDownList1.Visible=false;
						Label3.Visible=false;
						Label4.Visible=false;
						Label5.Visible=false;
						if(Request.QueryString["EquipID"] != null)
						{
							TextBox1.Text =Request.QueryString["EquipID"];
							TextBox2.Text = Request.QueryString["EquipName"];
						}
						Session.Remove("Event");
						break;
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
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Prefills the parent's prefix: for "0102" under rule "224" the level is 2 and the
			// prefix length is 2, giving "01"; a level 1 code gives an empty prefix.
			if(DropDownList1.SelectedItem.Text=="添加同级分类")
			{
				GetEncodeRule_FLBH();
				int nodelength=0;
				for(int i=1;i<arrEncodeRule.Length;i++)
				{
					if(Request.QueryString["EquipID"].ToString().Length==arrEncodeRule[i][1])
					{
						nodelength=i;
						break;
					}
				}
				TextBox1.Text=Request.QueryString["EquipID"].ToString().Substring(0,nodelength>0 ? arrEncodeRule[nodelength-1][1] : 0);
			}
			if(DropDownList1.SelectedItem.Text=="添加下级分类")
			{

				// A child code starts with the full current code, so it is prefilled as is.
				TextBox1.Text=Request.QueryString["EquipID"].ToString();
			}		
			TextBox2.Text="";
			TextBox1.Enabled=true;
			TextBox2.Enabled=true;
		}
	}
}
