/*
 * Drives the edit panel in the main frame for one die category, chosen by the DieID and DieName
 * query values from the tree's links. On first load it shows the code-length rule as groups of
 * asterisks, fills the boxes and tells the top frame whether the root or a node was clicked.
 * Session["Event"] then selects add, save, edit, delete or exit. Save validates and inserts new
 * codes itself; then, as with delete, it hands NodeID and NodeText to the left frame's page
 * through Session and posts that page's form. IsEdit carries edit mode between requests.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieclassify_main 的摘要说明。
	/// </summary>
	public class dieclassify_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		///////////////////加载编码规则///////////////////////////////////////////////////////

		protected int[][] arrEncodeRule;
		/// <summary>
		/// Same rule parsing as the left page: row k holds level k's segment length and the full
		/// code length at that level.
		/// </summary>
		private void GetEncodeRule_FLBH(  )
		{
			string theEncodeRule="";
			int loop;
			System.Data.SqlClient.SqlCommand mycomm3=new System.Data.SqlClient.SqlCommand();
			mycomm3.Connection=this.sqlConnection1;
			mycomm3.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号=230) ";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader3=mycomm3.ExecuteReader();
			if(objReader3.Read())
			{
				theEncodeRule=objReader3[0].ToString();
			}
			///////////

			arrEncodeRule=new int[theEncodeRule.Length+1][];
			for(loop=0;loop<theEncodeRule.Length+1;loop++)
			{
				arrEncodeRule[loop]=new int[2];
			}

			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(loop=1;loop<theEncodeRule.Length+1;loop++)
			{
				arrEncodeRule[loop][0]=(int)(theEncodeRule[loop-1])-48;
				arrEncodeRule[loop][1]=arrEncodeRule[loop-1][1]+arrEncodeRule[loop][0];
			}
			objReader3.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				GetEncodeRule_FLBH();
				// One asterisk is written per character of each level, with a space between
				// levels, so rule "224" shows two, two and four asterisks.
				string tempstr="编码规则： ";
				for(int loop=1;loop<arrEncodeRule.Length;loop++)
				{
					for(int loop2=0;loop2<arrEncodeRule[loop][0];loop2++)
						tempstr=tempstr+"*";
					tempstr+=" ";
				}
				Label6.Text=tempstr;

				TextBox1.Enabled=false;
				TextBox2.Enabled=false;
				DropDownList1.Visible=false;
				Label3.Visible=false;
				Label4.Visible=false;
				Label5.Visible=false;
				Session.Add("IsEdit","no");
				if(Request.QueryString["DieID"]!=null)
				{
					Session["Event"]=null;
					// An empty DieID comes from the root node's link, so the top frame is told the
					// root was clicked and the boxes stay empty.
					if(Request.QueryString["DieID"].ToString()=="")
					{
						Session.Add("ClickTree","rootclick");
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].dieclassify_top");
						return;
					}
					this.TextBox1.Text=Request.QueryString["DieID"];
					this.TextBox2.Text=Request.QueryString["DieName"];
					Session.Add("ClickTree","true");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].dieclassify_top");
				}
			}
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString() )
				{
					case "AddDie":	//增加工艺信息
						this.DropDownList1.Visible=true;
						this.Label3.Visible=true;
						this.Label4.Visible=true;
						this.Label5.Visible=true;
						this.TextBox1.Text="";
						this.TextBox2.Text="";
						DropDownList1.Items.Clear();
						DropDownList1.Items.Add("请您选择分类");
						Session["IsEdit"]="no";
						this.GetEncodeRule_FLBH();
						// The offered actions depend on the selected node. The root allows only a
						// child level. A code already at the deepest level, whose length equals
						// the last row's total, allows only a same-level sibling. Any other code
						// allows both.
						if(Request.QueryString["DieID"].ToString()=="")
						{
							this.DropDownList1.Visible=true;
							this.DropDownList1.Items.Add("添加下级分类");
							this.Label3.Visible=true;
						}
						else if(Request.QueryString["DieID"].ToString().Length==arrEncodeRule[arrEncodeRule.Length-1][1])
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
					case "SaveNode":		//保存工艺信息
						if(Session["IsEdit"]!=null)
						{
							if(Session["IsEdit"].ToString()=="no")
							{
								string ssssText=this.TextBox1.Text.ToString().Trim();
								this.TextBox1.Text=ssssText;
								if(this.TextBox1.Text=="")
								{
                                    JSUtil.Alert(this,"分类编号不能为空！");
									Session.Remove("Event");
									return;
								}
								// Each character must fall in a-z, 0-9 or A-Z; the nested tests
								// reject a character only when all three ranges miss.
								for(int loop=0;loop<ssssText.Length;loop+=1)
									if(ssssText[loop]>'z' || ssssText[loop]<'a')
										if(ssssText[loop]>'9' || ssssText[loop]<'0')
											if(ssssText[loop]>'Z' || ssssText[loop]<'A')
											{
                                                JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
												Session.Remove("Event");
												return;
											}
								if(this.TextBox2.Text=="")
								{
                                    JSUtil.Alert(this,"分类名称不能为空！");
									Session.Remove("Event");
									return;
								}
								this.GetEncodeRule_FLBH();
								int CurrentLength=0;
								// CurrentLength is the level whose full length equals the code's
								// length. With rule "224" a 4-character code is level 2, while a
								// 5-character code matches none, leaving 0 and triggering the rule
								// message below.
								for(int loop=1;loop<arrEncodeRule.Length;loop++)
								{
									if(this.TextBox1.Text.ToString().Length==arrEncodeRule[loop][1])
									{
										CurrentLength=loop;
										break;
									}
								}
								if(CurrentLength==0)
								{
									string temppppstr="";
									for(int loop=1;loop<arrEncodeRule.Length;loop++)
									{
										temppppstr+=arrEncodeRule[loop][0].ToString();
                                    }
									string ErrorMessage=string.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",temppppstr);
									int tttloop=0;
									string jsString="<script language=javascript>\n";
									jsString=jsString+"\twindow.alert(\""+ErrorMessage+"\")\n";										
									jsString+="</script>";
									// The script key is the current time plus the first counter
									// not yet registered. This gives a second message in the same
									// request its own key instead of having it ignored as a
									// duplicate.
									string aa=System.DateTime.Now.ToString();
									
									for(tttloop=0;tttloop<10000;tttloop++)
									{
										if(!(this.IsClientScriptBlockRegistered(aa+tttloop.ToString()))) 
											break;
									}
									RegisterClientScriptBlock(aa+tttloop.ToString(),jsString);

									return;
								}
						
								//检查是否其父结点存在
								System.Data.SqlClient.SqlCommand mycomm2=new System.Data.SqlClient.SqlCommand();
								mycomm2.Connection=this.sqlConnection1;
								sqlConnection1.Open();
								// Checks every ancestor prefix, nearest first. For rule "224" and
								// code "01020003" (level 3) it looks up "0102", then "01"; a
								// level-1 code runs no lookups. The first missing ancestor stops
								// the save.
								for(int loop=CurrentLength,looplength=1;loop>1 && loop-looplength>0;looplength+=1)
								{
									bool blFlag=false;
									mycomm2.CommandText="select 自动编号 from 工艺路线_模具分类 where 分类编号=@ParentID";
									mycomm2.Parameters.Clear();
									mycomm2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentID",this.TextBox1.Text.ToString().Substring(0,arrEncodeRule[loop-looplength][1])));
									System.Data.SqlClient.SqlDataReader objReader=mycomm2.ExecuteReader();
									if(objReader.Read())
									{
										blFlag=true;
									}
									objReader.Close();
									if(!blFlag)
									{
                                        JSUtil.Alert(this,string.Format("您所填写的分类编号的父结点ID({0})不存在!",this.TextBox1.Text.ToString().Substring(0,arrEncodeRule[loop-looplength][1])));
										sqlConnection1.Close();
										return;
									}
								}
							
								//检查是否插入的结点已存在
								//插入在工艺路线－模具分类
								mycomm2.CommandText=string.Format("insert into 工艺路线_模具分类(分类编号,分类名称,分类级次,末级标志) values (@DieID,@DieName,{0},0)",CurrentLength);
								mycomm2.Parameters.Clear();
								mycomm2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DieID",this.TextBox1.Text.ToString()));
								mycomm2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DieName",this.TextBox2.Text.ToString()));
								try
								{
									mycomm2.ExecuteNonQuery();
                                    DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,372,null,"模具分类增加成功!");
								}
								catch
								{
                                    JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!");
									sqlConnection1.Close();
									return;
								}
								sqlConnection1.Close();
							}
							else
							{
								if(this.TextBox2.Text=="")
								{
                                    JSUtil.Alert(this,"分类名称不能为空！");
									Session.Remove("Event");
									return;
								}
							}
						}

						// The left frame's page reads these keys after its form is posted and then
						// adds or renames the tree node.
						Session.Add("NodeText",this.TextBox2.Text);
						Session.Add("NodeID",this.TextBox1.Text);
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].dieclassify_left");
						this.DropDownList1.Visible=false;
						this.Label3.Visible=false;
						this.TextBox1.Enabled=false;
						this.TextBox2.Enabled=false;
						this.DropDownList1.Items.Clear();
						break;
					case "EditDie":	//修改
						TextBox1.Enabled=false;
						TextBox2.Enabled=true;
						TextBox2.Text=Request.QueryString["DieName"].ToString();
						this.Label4.Visible=false;
						this.Label5.Visible=true;
						this.DropDownList1.Visible=false;
						this.Label3.Visible=false;
						Session["IsEdit"]="yes";
						Session.Remove("Event");
						break;
					case "Delete"://删除
						// Event is not removed here; the left page handles the delete and removes
						// it.
						Session.Add("NodeID",Request.QueryString["DieID"].ToString());
						TextBox1.Enabled=false;
						TextBox2.Enabled=false;
						TextBox1.Text="";
						TextBox2.Text="";
						this.DropDownList1.Visible=false;
						this.Label3.Visible=false;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].dieclassify_left");
						break;
					case "bar2exit":
						TextBox1.Enabled=false;
						TextBox2.Enabled=false;
						this.DropDownList1.Visible=false;
						this.Label3.Visible=false;
						this.Label4.Visible=false;
						this.Label5.Visible=false;
						// Restores the selected node's values after leaving add or edit mode.
						if(Request.QueryString["DieID"]!=null)
						{
							TextBox1.Text=Request.QueryString["DieID"];
							TextBox2.Text=Request.QueryString["DieName"];
						}
						Session.Remove("Event");
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.DropDownList1.SelectedIndexChanged+=new System.EventHandler(this.OnSelectedIndexChanged);
			this.Load+=new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Prefills the code box for the chosen action. A sibling gets the parent prefix of DieID:
		/// for rule "224" and DieID "0102" (level 2) the prefix length is arrEncodeRule[1][1]=2,
		/// giving "01". A level-1 code, or one matching no level, gets an empty prefix. A child
		/// starts from the whole DieID. Both boxes are then enabled and the name is cleared.
		/// </summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.DropDownList1.SelectedItem.Text=="添加同级分类")
			{
				this.GetEncodeRule_FLBH();
				int CurrentLength=0;
				for(int loop=1;loop<arrEncodeRule.Length;loop++)
				{
					if(Request.QueryString["DieID"].ToString().Length==arrEncodeRule[loop][1])
					{
						CurrentLength=loop;
						break;
					}
				}
				this.TextBox1.Text=Request.QueryString["DieID"].ToString().Substring(0,CurrentLength>0 ? arrEncodeRule[CurrentLength-1][1] : 0);
			}
			if(this.DropDownList1.SelectedItem.Text=="添加下级分类")
			{
				this.TextBox1.Text=Request.QueryString["DieID"].ToString();
			}
			this.TextBox2.Text="";
			this.TextBox1.Enabled=true;
			this.TextBox2.Enabled=true;
		}
	}
}
